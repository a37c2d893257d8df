/*
 * Stand-in for a UART's modem lines, preloaded (LD_PRELOAD) into RDS Tester
 * and its test host. Mono's SerialPort always sets DTR and RTS, which a
 * pseudo-terminal lacks: where TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC fail
 * with ENOTTY, answer as a UART with no modem lines raised. Every other call
 * passes through untouched.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*realIoctl)(int, unsigned long, void *);
	va_list args;
	void *arg;
	int result;

	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);

	if (!realIoctl)
		realIoctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

	result = realIoctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY
		&& (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
	{
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return result;
}
