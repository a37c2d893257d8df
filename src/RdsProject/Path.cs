/*
 * Pairs one gid with a list of sids, which starts with the single sid passed in.
 */
using System.Collections.Generic;

namespace RdsProject
{
	public class Path
	{
	    private string gid;
        private List<string> sids = new List<string>();

        public Path(string _gid,string _sid)
        {
            gid = _gid;
            sids.Add(_sid);
        }
	}
}
