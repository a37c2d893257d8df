/*
 * A serial-port tester form that sends text or hex bytes to a device, shows the bytes it receives,
 * and reads and writes the device's settings through command codes from CommandCodeMaker. Incoming
 * data goes through port_DataReceived, which moves onto the UI thread and routes each chunk by the
 * flags isLoadProductInfo, isLoadDeviceSetting and isProductSettingMode. Chunks are accumulated
 * into sb or byteBuffer until a chunk made only of 0x53 bytes arrives. Otherwise they are shown as
 * hex. Every command is written through the port, so a connection must be open before setting mode
 * or any setting button is used. Path lists hold "gid sid" strings, and a sid can be extended with
 * "-sid" suffixes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO.Ports;

namespace RdsProject
{
	public class MainForm : Form
	{
        /// <summary>
        /// Collects product-info text across several DataReceived chunks; it is replaced with a new
        /// builder once the end marker is seen.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Collects raw device-setting bytes across chunks until the end marker arrives; it is
        /// emptied again after Setting parses it.
        /// </summary>
        private byte[] byteBuffer = new byte[0];
        private String outputContextBuffer = "";
        private HexTranslator hexTrans = new HexTranslator();
        private Setting setting=new Setting();
		/// <summary>
		/// Set by LoadProductInfoBtnClick and cleared when the product-info end marker is handled.
		/// </summary>
		private bool isLoadProductInfo=false;
		/// <summary>
		/// True between openSettingMode and closeSettingMode; closing the window checks it to send
		/// the close-setting-mode code.
		/// </summary>
		private bool isProductSettingMode=false;
		private bool isConnectOpen=false;
		/// <summary>
		/// Set after the load-settings command is sent; while set, received chunks go into
		/// byteBuffer instead of the receive box.
		/// </summary>
		private bool isLoadDeviceSetting=false;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button changeSettingBtn;
		private System.Windows.Forms.Button resetSettingBtn;
		private System.Windows.Forms.Button loadSettingBtn;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comPortBox;
		private System.Windows.Forms.Button clearBtn;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.ComboBox rateComboBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label rateLbl;
		private System.Windows.Forms.GroupBox sendDataGroup;
		private System.Windows.Forms.Button outputPathAddBtn;
     
		/// <summary>
		/// Null until the first connect; openConnectMode creates a new SerialPort on each connect.
		/// </summary>
		private System.IO.Ports.SerialPort port;
		
		private System.Windows.Forms.ListBox outputPathListBox;
		private System.Windows.Forms.Button outputPathDelBtn;
		private System.Windows.Forms.Button outputPathClearBtn;
		private System.Windows.Forms.Button outputPathAddSidBtn;
		private System.Windows.Forms.Button pathSidAddBtn;
		private System.Windows.Forms.Button clearInputBtn;
		private System.Windows.Forms.ListBox pathListbox;
		private System.Windows.Forms.Button pathClearBtn;
		private System.Windows.Forms.Button pathDelBtn;
		private System.Windows.Forms.Button pathAddBtn;
		private System.Windows.Forms.Label label65;
		private System.Windows.Forms.TextBox workFreqTextBox;
		private System.Windows.Forms.TextBox gidTextBox;
		private System.Windows.Forms.TextBox sidTextBox;
		private System.Windows.Forms.CheckBox outputHexCheckBox;
		private System.Windows.Forms.ComboBox sendModeComboBox;
		private System.Windows.Forms.Button sendBtn;
		private System.Windows.Forms.RichTextBox outputTextBox;
		private System.Windows.Forms.Button loadProductInfoBtn;
		private System.Windows.Forms.RichTextBox inputTextBox;
		private System.Windows.Forms.ComboBox workModeBox;
		private System.Windows.Forms.ComboBox interfaceRateBox;
		private System.Windows.Forms.ComboBox transRateBox;
		private System.Windows.Forms.ComboBox sendPowerBox;
		private System.Windows.Forms.Label firmwareVerContent;
		private System.Windows.Forms.Label productNameContent;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox argumentGroupBox;
		private System.Windows.Forms.GroupBox productInfoGroupBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button openSettingBtn;
		private System.Windows.Forms.GroupBox settingGroupBox;
		private System.Windows.Forms.GroupBox connectGroupBox;
		private System.Windows.Forms.Button connectBtn;
		
		public MainForm()
		{
            try
            {
                //
                // The InitializeComponent() call is required for Windows Forms designer support.
                //
                InitializeComponent();
                
                // Set Port      			
			    String[] portNames=initializeComPortArray();
			    
			    comPortBox.Items.AddRange(portNames);
			    // With no ports found, the box shows "None", and connecting then tries a port by
			    // that name and reports the failure.
			    if(portNames.Length>0)
				    comPortBox.SelectedIndex=0;
			    else
			        comPortBox.Text="None";
				          
			    // Set Other
			    interfaceRateBox.SelectedIndex=setting.getInterfaceRate();
			    sendPowerBox.SelectedIndex=setting.getSendPower();
			    transRateBox.SelectedIndex=setting.getTransRate();
			    workModeBox.SelectedIndex=setting.getWorkingMode();
			    gidTextBox.Text=setting.getGid();
			    sidTextBox.Text=setting.getSid();
			    workFreqTextBox.Text=Convert.ToString(setting.getWorkingFrequency());  
			    
			    sendModeComboBox.SelectedIndex=0;   
			    // Index 3 selects "9600" in rateComboBox's item list.
			    rateComboBox.SelectedIndex=3;
			    
			    // These handlers are attached after the initial selections are made, so filling
			    // the boxes does not trigger the rate check.
			    this.interfaceRateBox.SelectedIndexChanged += new System.EventHandler(this.RateBoxSelectedIndexChanged);
			    this.transRateBox.SelectedIndexChanged += new System.EventHandler(this.RateBoxSelectedIndexChanged);
			    this.Closing += new System.ComponentModel.CancelEventHandler(this.closeWindows);
            }
            catch(Exception)
            {}
            finally
            {
                if(isProductSettingMode)
                    sendCodeByPort(CommandCodeMaker.makeCloseSettingModeCode());
                if(port!=null&&port.IsOpen)
                    port.Close();
            }
		}
		
		void Label1Click(object sender, EventArgs e)
		{
		
		}
		
		private String[] initializeComPortArray()
		{
			return SerialPort.GetPortNames();
		}
		
		void SendBtnClick(object sender, EventArgs e)
		{
			if(outputHexCheckBox.CheckState== System.Windows.Forms.CheckState.Checked)
            {
				// In hex mode the box text is parsed into bytes by HexTranslator; otherwise the
				// string is written using the port's text encoding.
				byte[] buffer=hexTrans.toByteArrayWithoutHead(outputTextBox.Text);
          
				port.Write(buffer,0,buffer.Length);
                
            }
            else
            {
				port.Write(outputTextBox.Text);
            }
		}
		
		/// <summary>
		/// DataReceived runs on a worker thread, so the call is reposted with the same arguments to
		/// the UI thread, and the bytes are read there.
		/// </summary>
		private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if(InvokeRequired)
			{
				BeginInvoke(new SerialDataReceivedEventHandler(port_DataReceived),sender,e);
				return;
			}
			
			byte[] buffer=new byte[port.BytesToRead];
			// Several reposted calls can be queued for data that an earlier call has already
			// drained, so an empty read is ignored.
			if(buffer.Length==0)
				return;
			
			port.Read(buffer,0,buffer.Length);
			
			// A chunk is an end marker only if every byte is 0x53: {0x53, 0x53} ends a load, and
			// {0x53, 0x41} does not.
			if(isLoadProductInfo&&isEndSign(buffer))
            {
                String s=sb.ToString();
				// The collected text is split on '_': "ABC_1.0" puts "ABC" in the product name and
				// "1.0" in the firmware label.
				String[] ans=s.Split('_');
				productNameContent.Text=ans[0];
				firmwareVerContent.Text=ans[1];
                isLoadProductInfo=false;
                sb=new StringBuilder();
            }
            else if(isLoadDeviceSetting&&isEndSign(buffer)&&byteBuffer.Length!=0)
            {
                isLoadDeviceSetting=false;
                inputTextBox.Text+=hexTrans.toHexStringWithHead(byteBuffer);
                Setting tempSetting=new Setting(byteBuffer);
                // The interface rate is set before the transfer rate, so
                // RateBoxSelectedIndexChanged runs in between and compares it against the old
                // transfer index.
                interfaceRateBox.SelectedIndex=tempSetting.getInterfaceRate();
                gidTextBox.Text=tempSetting.getGid();
                sidTextBox.Text=tempSetting.getSid();
			    transRateBox.SelectedIndex=tempSetting.getTransRate();
			    workFreqTextBox.Text=""+tempSetting.getWorkingFrequency();
			    sendPowerBox.SelectedIndex=tempSetting.getSendPower();
			    workModeBox.SelectedIndex=tempSetting.getWorkingMode();
			    // The buffer is cleared before the path lists are checked, so a failed path read
			    // still leaves it empty for the next load.
			    byteBuffer=new byte[0];
                
                List<String> gidPath=tempSetting.getGidPath();
                List<String> sidPath=tempSetting.getSidPath();
                
                // Group and device path lists are paired by index; if their counts differ, the
                // path list box is left unchanged.
                if(gidPath.Count!=sidPath.Count)
                {
                    System.Windows.Forms.MessageBox.Show("路徑讀取失敗");
                    return;
                }
                    
                pathListbox.Items.Clear();
                
                for(int i=0;i<=gidPath.Count-1;i++)
                    pathListbox.Items.Add(gidPath[i]+" "+sidPath[i]);
                
                
                System.Windows.Forms.MessageBox.Show("讀取完成");
            }
            else if(isProductSettingMode&&isEndSign(buffer))
            {
                return;
            }
			else if(isLoadProductInfo)
			{
				String buf=hexTrans.toString(buffer);
				sb.Append(buf);
			}
			else if(isLoadDeviceSetting)
			{
				// Appends the new chunk: a 4-byte buffer plus a 3-byte chunk gives a 7-byte array
				// with the old bytes first.
				byte[] temp=new byte[byteBuffer.Length+buffer.Length];
				byteBuffer.CopyTo(temp,0);
				buffer.CopyTo(temp,byteBuffer.Length);
				byteBuffer=temp;
			}
			else 
			{
				inputTextBox.Text+=hexTrans.toHexStringWithHead(buffer);
			}
		}
		
		/// <summary>
		/// The close-setting-mode code is sent before the port is closed, because sendCodeByPort
		/// writes through that port.
		/// </summary>
		private void closeWindows(object sender, CancelEventArgs cArgs)
		{
			if(isProductSettingMode)
				sendCodeByPort(CommandCodeMaker.makeCloseSettingModeCode());
			if(isConnectOpen)
				port.Close();
		}
		
		/// <summary>
		/// Returns true only when every byte equals 0x53; callers avoid the empty case because
		/// port_DataReceived returns early on zero bytes.
		/// </summary>
		private bool isEndSign(byte[] buffer)
		{
			foreach(byte temp in buffer)
				if(temp!=0x53)
					return false;
			return true;
		}
		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.firmwareVerContent = new System.Windows.Forms.Label();
			this.productNameContent = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.interfaceRateBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comPortBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.connectGroupBox = new System.Windows.Forms.GroupBox();
			this.rateComboBox = new System.Windows.Forms.ComboBox();
			this.rateLbl = new System.Windows.Forms.Label();
			this.connectBtn = new System.Windows.Forms.Button();
			this.settingGroupBox = new System.Windows.Forms.GroupBox();
			this.loadProductInfoBtn = new System.Windows.Forms.Button();
			this.argumentGroupBox = new System.Windows.Forms.GroupBox();
			this.pathSidAddBtn = new System.Windows.Forms.Button();
			this.workFreqTextBox = new System.Windows.Forms.TextBox();
			this.label65 = new System.Windows.Forms.Label();
			this.changeSettingBtn = new System.Windows.Forms.Button();
			this.resetSettingBtn = new System.Windows.Forms.Button();
			this.loadSettingBtn = new System.Windows.Forms.Button();
			this.pathClearBtn = new System.Windows.Forms.Button();
			this.pathDelBtn = new System.Windows.Forms.Button();
			this.pathListbox = new System.Windows.Forms.ListBox();
			this.pathAddBtn = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.sidTextBox = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.gidTextBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.workModeBox = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.sendPowerBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.transRateBox = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.productInfoGroupBox = new System.Windows.Forms.GroupBox();
			this.openSettingBtn = new System.Windows.Forms.Button();
			this.sendDataGroup = new System.Windows.Forms.GroupBox();
			this.outputPathAddSidBtn = new System.Windows.Forms.Button();
			this.outputPathClearBtn = new System.Windows.Forms.Button();
			this.outputPathDelBtn = new System.Windows.Forms.Button();
			this.outputPathListBox = new System.Windows.Forms.ListBox();
			this.outputPathAddBtn = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.outputHexCheckBox = new System.Windows.Forms.CheckBox();
			this.sendModeComboBox = new System.Windows.Forms.ComboBox();
			this.sendBtn = new System.Windows.Forms.Button();
			this.outputTextBox = new System.Windows.Forms.RichTextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.clearBtn = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.clearInputBtn = new System.Windows.Forms.Button();
			this.inputTextBox = new System.Windows.Forms.RichTextBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.connectGroupBox.SuspendLayout();
			this.settingGroupBox.SuspendLayout();
			this.argumentGroupBox.SuspendLayout();
			this.productInfoGroupBox.SuspendLayout();
			this.sendDataGroup.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(19, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "介面速率(bps) :";
			// 
			// firmwareVerContent
			// 
			this.firmwareVerContent.Location = new System.Drawing.Point(135, 59);
			this.firmwareVerContent.Name = "firmwareVerContent";
			this.firmwareVerContent.Size = new System.Drawing.Size(133, 23);
			this.firmwareVerContent.TabIndex = 9;
			this.firmwareVerContent.Text = "---None---";
			// 
			// productNameContent
			// 
			this.productNameContent.Location = new System.Drawing.Point(135, 29);
			this.productNameContent.Name = "productNameContent";
			this.productNameContent.Size = new System.Drawing.Size(133, 23);
			this.productNameContent.TabIndex = 8;
			this.productNameContent.Text = "---None---";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(334, 27);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 23);
			this.label7.TabIndex = 4;
			this.label7.Text = "傳輸速率(bps) :";
			// 
			// interfaceRateBox
			// 
			this.interfaceRateBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.interfaceRateBox.Items.AddRange(new object[] {
			"1200",
			"2400",
			"4800",
			"9600",
			"19.2K",
			"38.4K",
			"57.6K",
			"115.2K"});
			this.interfaceRateBox.Location = new System.Drawing.Point(135, 27);
			this.interfaceRateBox.Name = "interfaceRateBox";
			this.interfaceRateBox.Size = new System.Drawing.Size(182, 20);
			this.interfaceRateBox.TabIndex = 32;
			this.interfaceRateBox.TabStop = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(18, 29);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 21);
			this.label3.TabIndex = 4;
			this.label3.Text = "產品名稱 :";
			// 
			// comPortBox
			// 
			this.comPortBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.comPortBox.Location = new System.Drawing.Point(71, 24);
			this.comPortBox.Name = "comPortBox";
			this.comPortBox.Size = new System.Drawing.Size(122, 20);
			this.comPortBox.TabIndex = 6;
			this.comPortBox.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = "COM Port :";
			// 
			// connectGroupBox
			// 
			this.connectGroupBox.Controls.Add(this.rateComboBox);
			this.connectGroupBox.Controls.Add(this.rateLbl);
			this.connectGroupBox.Controls.Add(this.connectBtn);
			this.connectGroupBox.Controls.Add(this.comPortBox);
			this.connectGroupBox.Controls.Add(this.label1);
			this.connectGroupBox.Location = new System.Drawing.Point(12, 12);
			this.connectGroupBox.Name = "connectGroupBox";
			this.connectGroupBox.Size = new System.Drawing.Size(221, 187);
			this.connectGroupBox.TabIndex = 8;
			this.connectGroupBox.TabStop = false;
			this.connectGroupBox.Text = "連接";
			// 
			// rateComboBox
			// 
			this.rateComboBox.FormattingEnabled = true;
			this.rateComboBox.Items.AddRange(new object[] {
			"1200",
			"2400",
			"4800",
			"9600",
			"19200",
			"38400",
			"57600",
			"115200"});
			this.rateComboBox.Location = new System.Drawing.Point(71, 56);
			this.rateComboBox.Name = "rateComboBox";
			this.rateComboBox.Size = new System.Drawing.Size(121, 20);
			this.rateComboBox.TabIndex = 10;
			// 
			// rateLbl
			// 
			this.rateLbl.Location = new System.Drawing.Point(6, 59);
			this.rateLbl.Name = "rateLbl";
			this.rateLbl.Size = new System.Drawing.Size(100, 23);
			this.rateLbl.TabIndex = 9;
			this.rateLbl.Text = "Rate(bps): ";
			// 
			// connectBtn
			// 
			this.connectBtn.Location = new System.Drawing.Point(71, 147);
			this.connectBtn.Name = "connectBtn";
			this.connectBtn.Size = new System.Drawing.Size(82, 23);
			this.connectBtn.TabIndex = 8;
			this.connectBtn.Text = "連接";
			this.connectBtn.UseVisualStyleBackColor = true;
			this.connectBtn.Click += new System.EventHandler(this.ConnectBtnClick);
			// 
			// settingGroupBox
			// 
			this.settingGroupBox.Controls.Add(this.loadProductInfoBtn);
			this.settingGroupBox.Controls.Add(this.argumentGroupBox);
			this.settingGroupBox.Controls.Add(this.productInfoGroupBox);
			this.settingGroupBox.Controls.Add(this.openSettingBtn);
			this.settingGroupBox.Enabled = false;
			this.settingGroupBox.Location = new System.Drawing.Point(12, 16);
			this.settingGroupBox.Name = "settingGroupBox";
			this.settingGroupBox.Size = new System.Drawing.Size(1029, 363);
			this.settingGroupBox.TabIndex = 9;
			this.settingGroupBox.TabStop = false;
			this.settingGroupBox.Text = "Setting";
			// 
			// loadProductInfoBtn
			// 
			this.loadProductInfoBtn.Enabled = false;
			this.loadProductInfoBtn.Location = new System.Drawing.Point(71, 134);
			this.loadProductInfoBtn.Name = "loadProductInfoBtn";
			this.loadProductInfoBtn.Size = new System.Drawing.Size(94, 23);
			this.loadProductInfoBtn.TabIndex = 17;
			this.loadProductInfoBtn.Text = "讀取產品資訊";
			this.loadProductInfoBtn.UseVisualStyleBackColor = true;
			this.loadProductInfoBtn.Click += new System.EventHandler(this.LoadProductInfoBtnClick);
			// 
			// argumentGroupBox
			// 
			this.argumentGroupBox.Controls.Add(this.pathSidAddBtn);
			this.argumentGroupBox.Controls.Add(this.workFreqTextBox);
			this.argumentGroupBox.Controls.Add(this.label65);
			this.argumentGroupBox.Controls.Add(this.changeSettingBtn);
			this.argumentGroupBox.Controls.Add(this.resetSettingBtn);
			this.argumentGroupBox.Controls.Add(this.loadSettingBtn);
			this.argumentGroupBox.Controls.Add(this.pathClearBtn);
			this.argumentGroupBox.Controls.Add(this.pathDelBtn);
			this.argumentGroupBox.Controls.Add(this.pathListbox);
			this.argumentGroupBox.Controls.Add(this.pathAddBtn);
			this.argumentGroupBox.Controls.Add(this.label13);
			this.argumentGroupBox.Controls.Add(this.sidTextBox);
			this.argumentGroupBox.Controls.Add(this.label9);
			this.argumentGroupBox.Controls.Add(this.gidTextBox);
			this.argumentGroupBox.Controls.Add(this.label8);
			this.argumentGroupBox.Controls.Add(this.workModeBox);
			this.argumentGroupBox.Controls.Add(this.label6);
			this.argumentGroupBox.Controls.Add(this.sendPowerBox);
			this.argumentGroupBox.Controls.Add(this.label4);
			this.argumentGroupBox.Controls.Add(this.transRateBox);
			this.argumentGroupBox.Controls.Add(this.label7);
			this.argumentGroupBox.Controls.Add(this.label2);
			this.argumentGroupBox.Controls.Add(this.interfaceRateBox);
			this.argumentGroupBox.Location = new System.Drawing.Point(261, 29);
			this.argumentGroupBox.Name = "argumentGroupBox";
			this.argumentGroupBox.Size = new System.Drawing.Size(733, 297);
			this.argumentGroupBox.TabIndex = 11;
			this.argumentGroupBox.TabStop = false;
			this.argumentGroupBox.Text = "參數";
			// 
			// pathSidAddBtn
			// 
			this.pathSidAddBtn.Location = new System.Drawing.Point(324, 206);
			this.pathSidAddBtn.Name = "pathSidAddBtn";
			this.pathSidAddBtn.Size = new System.Drawing.Size(75, 23);
			this.pathSidAddBtn.TabIndex = 33;
			this.pathSidAddBtn.Text = "增加設備ID";
			this.pathSidAddBtn.UseVisualStyleBackColor = true;
			this.pathSidAddBtn.Click += new System.EventHandler(this.PathSidAddBtnClick);
			// 
			// workFreqTextBox
			// 
			this.workFreqTextBox.Location = new System.Drawing.Point(135, 134);
			this.workFreqTextBox.Name = "workFreqTextBox";
			this.workFreqTextBox.Size = new System.Drawing.Size(182, 22);
			this.workFreqTextBox.TabIndex = 31;
			// 
			// label65
			// 
			this.label65.Location = new System.Drawing.Point(18, 137);
			this.label65.Name = "label65";
			this.label65.Size = new System.Drawing.Size(100, 23);
			this.label65.TabIndex = 30;
			this.label65.Text = "工作頻率 :";
			// 
			// changeSettingBtn
			// 
			this.changeSettingBtn.Location = new System.Drawing.Point(539, 242);
			this.changeSettingBtn.Name = "changeSettingBtn";
			this.changeSettingBtn.Size = new System.Drawing.Size(94, 23);
			this.changeSettingBtn.TabIndex = 13;
			this.changeSettingBtn.Text = "更改內部參數";
			this.changeSettingBtn.UseVisualStyleBackColor = true;
			this.changeSettingBtn.Click += new System.EventHandler(this.ChangeSettingBtnClick);
			// 
			// resetSettingBtn
			// 
			this.resetSettingBtn.Location = new System.Drawing.Point(539, 213);
			this.resetSettingBtn.Name = "resetSettingBtn";
			this.resetSettingBtn.Size = new System.Drawing.Size(94, 23);
			this.resetSettingBtn.TabIndex = 12;
			this.resetSettingBtn.Text = "恢復原廠參數";
			this.resetSettingBtn.UseVisualStyleBackColor = true;
			this.resetSettingBtn.Click += new System.EventHandler(this.ResetSettingBtnClick);
			// 
			// loadSettingBtn
			// 
			this.loadSettingBtn.Location = new System.Drawing.Point(539, 184);
			this.loadSettingBtn.Name = "loadSettingBtn";
			this.loadSettingBtn.Size = new System.Drawing.Size(94, 23);
			this.loadSettingBtn.TabIndex = 11;
			this.loadSettingBtn.Text = "讀入裝置參數";
			this.loadSettingBtn.UseVisualStyleBackColor = true;
			this.loadSettingBtn.Click += new System.EventHandler(this.LoadSettingBtnClick);
			// 
			// pathClearBtn
			// 
			this.pathClearBtn.Location = new System.Drawing.Point(405, 242);
			this.pathClearBtn.Name = "pathClearBtn";
			this.pathClearBtn.Size = new System.Drawing.Size(75, 23);
			this.pathClearBtn.TabIndex = 29;
			this.pathClearBtn.Text = "清空";
			this.pathClearBtn.UseVisualStyleBackColor = true;
			this.pathClearBtn.Click += new System.EventHandler(this.clearBtnClick);
			// 
			// pathDelBtn
			// 
			this.pathDelBtn.Location = new System.Drawing.Point(324, 242);
			this.pathDelBtn.Name = "pathDelBtn";
			this.pathDelBtn.Size = new System.Drawing.Size(75, 23);
			this.pathDelBtn.TabIndex = 28;
			this.pathDelBtn.Text = "刪除";
			this.pathDelBtn.UseVisualStyleBackColor = true;
			this.pathDelBtn.Click += new System.EventHandler(this.removePathBtnClick);
			// 
			// pathListbox
			// 
			this.pathListbox.FormattingEnabled = true;
			this.pathListbox.ItemHeight = 12;
			this.pathListbox.Location = new System.Drawing.Point(136, 177);
			this.pathListbox.Name = "pathListbox";
			this.pathListbox.Size = new System.Drawing.Size(182, 88);
			this.pathListbox.TabIndex = 27;
			// 
			// pathAddBtn
			// 
			this.pathAddBtn.Location = new System.Drawing.Point(324, 177);
			this.pathAddBtn.Name = "pathAddBtn";
			this.pathAddBtn.Size = new System.Drawing.Size(75, 23);
			this.pathAddBtn.TabIndex = 26;
			this.pathAddBtn.Text = "新增路徑";
			this.pathAddBtn.UseVisualStyleBackColor = true;
			this.pathAddBtn.Click += new System.EventHandler(this.addPathBtnClick);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(19, 177);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(100, 23);
			this.label13.TabIndex = 25;
			this.label13.Text = "路徑 : ";
			// 
			// sidTextBox
			// 
			this.sidTextBox.Location = new System.Drawing.Point(135, 99);
			this.sidTextBox.Name = "sidTextBox";
			this.sidTextBox.Size = new System.Drawing.Size(182, 22);
			this.sidTextBox.TabIndex = 22;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(18, 102);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(100, 23);
			this.label9.TabIndex = 21;
			this.label9.Text = "設備ID : ";
			// 
			// gidTextBox
			// 
			this.gidTextBox.Location = new System.Drawing.Point(135, 61);
			this.gidTextBox.Name = "gidTextBox";
			this.gidTextBox.Size = new System.Drawing.Size(182, 22);
			this.gidTextBox.TabIndex = 19;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(19, 64);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 23);
			this.label8.TabIndex = 18;
			this.label8.Text = "群組ID : ";
			// 
			// workModeBox
			// 
			this.workModeBox.FormattingEnabled = true;
			this.workModeBox.Items.AddRange(new object[] {
			"長數據資料",
			"ID資料1",
			"ID資料2",
			"內存ID資料"});
			this.workModeBox.Location = new System.Drawing.Point(451, 102);
			this.workModeBox.Name = "workModeBox";
			this.workModeBox.Size = new System.Drawing.Size(182, 20);
			this.workModeBox.TabIndex = 17;
			this.workModeBox.SelectedIndexChanged += new System.EventHandler(this.WorkModeBoxSelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(334, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 23);
			this.label6.TabIndex = 16;
			this.label6.Text = "設備工作模式 :";
			// 
			// sendPowerBox
			// 
			this.sendPowerBox.FormattingEnabled = true;
			this.sendPowerBox.Items.AddRange(new object[] {
			"5",
			"12",
			"17",
			"21",
			"24",
			"25",
			"26",
			"27"});
			this.sendPowerBox.Location = new System.Drawing.Point(451, 63);
			this.sendPowerBox.Name = "sendPowerBox";
			this.sendPowerBox.Size = new System.Drawing.Size(182, 20);
			this.sendPowerBox.TabIndex = 15;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(335, 66);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "發射功率(dBm) :";
			// 
			// transRateBox
			// 
			this.transRateBox.FormattingEnabled = true;
			this.transRateBox.Items.AddRange(new object[] {
			"1600",
			"3200",
			"6400",
			"12.8K",
			"25.6K",
			"51.2K",
			"76.8K",
			"128K"});
			this.transRateBox.Location = new System.Drawing.Point(451, 24);
			this.transRateBox.Name = "transRateBox";
			this.transRateBox.Size = new System.Drawing.Size(182, 20);
			this.transRateBox.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(18, 59);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 23);
			this.label5.TabIndex = 7;
			this.label5.Text = "韌體 :";
			// 
			// productInfoGroupBox
			// 
			this.productInfoGroupBox.Controls.Add(this.label3);
			this.productInfoGroupBox.Controls.Add(this.firmwareVerContent);
			this.productInfoGroupBox.Controls.Add(this.productNameContent);
			this.productInfoGroupBox.Controls.Add(this.label5);
			this.productInfoGroupBox.Location = new System.Drawing.Point(6, 29);
			this.productInfoGroupBox.Name = "productInfoGroupBox";
			this.productInfoGroupBox.Size = new System.Drawing.Size(247, 98);
			this.productInfoGroupBox.TabIndex = 10;
			this.productInfoGroupBox.TabStop = false;
			this.productInfoGroupBox.Text = "產品資訊";
			// 
			// openSettingBtn
			// 
			this.openSettingBtn.Location = new System.Drawing.Point(6, 0);
			this.openSettingBtn.Name = "openSettingBtn";
			this.openSettingBtn.Size = new System.Drawing.Size(122, 23);
			this.openSettingBtn.TabIndex = 0;
			this.openSettingBtn.Text = "開啟設定模式";
			this.openSettingBtn.UseVisualStyleBackColor = true;
			this.openSettingBtn.Click += new System.EventHandler(this.OpenSettingBtnClick);
			// 
			// sendDataGroup
			// 
			this.sendDataGroup.Controls.Add(this.outputPathAddSidBtn);
			this.sendDataGroup.Controls.Add(this.outputPathClearBtn);
			this.sendDataGroup.Controls.Add(this.outputPathDelBtn);
			this.sendDataGroup.Controls.Add(this.outputPathListBox);
			this.sendDataGroup.Controls.Add(this.outputPathAddBtn);
			this.sendDataGroup.Controls.Add(this.label10);
			this.sendDataGroup.Controls.Add(this.outputHexCheckBox);
			this.sendDataGroup.Controls.Add(this.sendModeComboBox);
			this.sendDataGroup.Controls.Add(this.sendBtn);
			this.sendDataGroup.Controls.Add(this.outputTextBox);
			this.sendDataGroup.Controls.Add(this.label12);
			this.sendDataGroup.Controls.Add(this.clearBtn);
			this.sendDataGroup.Enabled = false;
			this.sendDataGroup.Location = new System.Drawing.Point(6, 6);
			this.sendDataGroup.Name = "sendDataGroup";
			this.sendDataGroup.Size = new System.Drawing.Size(799, 311);
			this.sendDataGroup.TabIndex = 10;
			this.sendDataGroup.TabStop = false;
			this.sendDataGroup.Text = "資料傳輸";
			// 
			// outputPathAddSidBtn
			// 
			this.outputPathAddSidBtn.Enabled = false;
			this.outputPathAddSidBtn.Location = new System.Drawing.Point(310, 227);
			this.outputPathAddSidBtn.Name = "outputPathAddSidBtn";
			this.outputPathAddSidBtn.Size = new System.Drawing.Size(75, 23);
			this.outputPathAddSidBtn.TabIndex = 39;
			this.outputPathAddSidBtn.Text = "增加設備ID";
			this.outputPathAddSidBtn.UseVisualStyleBackColor = true;
			this.outputPathAddSidBtn.Click += new System.EventHandler(this.OutputPathAddSidBtnClick);
			// 
			// outputPathClearBtn
			// 
			this.outputPathClearBtn.Enabled = false;
			this.outputPathClearBtn.Location = new System.Drawing.Point(391, 256);
			this.outputPathClearBtn.Name = "outputPathClearBtn";
			this.outputPathClearBtn.Size = new System.Drawing.Size(75, 23);
			this.outputPathClearBtn.TabIndex = 38;
			this.outputPathClearBtn.Text = "清空";
			this.outputPathClearBtn.UseVisualStyleBackColor = true;
			this.outputPathClearBtn.Click += new System.EventHandler(this.OutputPathClearBtnClick);
			// 
			// outputPathDelBtn
			// 
			this.outputPathDelBtn.Enabled = false;
			this.outputPathDelBtn.Location = new System.Drawing.Point(310, 256);
			this.outputPathDelBtn.Name = "outputPathDelBtn";
			this.outputPathDelBtn.Size = new System.Drawing.Size(75, 23);
			this.outputPathDelBtn.TabIndex = 37;
			this.outputPathDelBtn.Text = "刪除";
			this.outputPathDelBtn.UseVisualStyleBackColor = true;
			this.outputPathDelBtn.Click += new System.EventHandler(this.OutputPathDelBtnClick);
			// 
			// outputPathListBox
			// 
			this.outputPathListBox.Enabled = false;
			this.outputPathListBox.FormattingEnabled = true;
			this.outputPathListBox.ItemHeight = 12;
			this.outputPathListBox.Location = new System.Drawing.Point(122, 198);
			this.outputPathListBox.Name = "outputPathListBox";
			this.outputPathListBox.Size = new System.Drawing.Size(182, 88);
			this.outputPathListBox.TabIndex = 36;
			// 
			// outputPathAddBtn
			// 
			this.outputPathAddBtn.Enabled = false;
			this.outputPathAddBtn.Location = new System.Drawing.Point(310, 198);
			this.outputPathAddBtn.Name = "outputPathAddBtn";
			this.outputPathAddBtn.Size = new System.Drawing.Size(75, 23);
			this.outputPathAddBtn.TabIndex = 35;
			this.outputPathAddBtn.Text = "新增路徑";
			this.outputPathAddBtn.UseVisualStyleBackColor = true;
			this.outputPathAddBtn.Click += new System.EventHandler(this.OutputPathAddBtnClick);
			// 
			// label10
			// 
			this.label10.Enabled = false;
			this.label10.Location = new System.Drawing.Point(16, 195);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 23);
			this.label10.TabIndex = 34;
			this.label10.Text = "路徑 : ";
			// 
			// outputHexCheckBox
			// 
			this.outputHexCheckBox.Location = new System.Drawing.Point(704, 140);
			this.outputHexCheckBox.Name = "outputHexCheckBox";
			this.outputHexCheckBox.Size = new System.Drawing.Size(57, 24);
			this.outputHexCheckBox.TabIndex = 26;
			this.outputHexCheckBox.Text = "HEX";
			this.outputHexCheckBox.UseVisualStyleBackColor = true;
			this.outputHexCheckBox.CheckedChanged += new System.EventHandler(this.OutputHexCheckBoxCheckedChanged);
			// 
			// sendModeComboBox
			// 
			this.sendModeComboBox.FormattingEnabled = true;
			this.sendModeComboBox.Items.AddRange(new object[] {
			"長數據資料",
			"ID資料1",
			"ID資料2",
			"內存ID資料"});
			this.sendModeComboBox.Location = new System.Drawing.Point(122, 169);
			this.sendModeComboBox.Name = "sendModeComboBox";
			this.sendModeComboBox.Size = new System.Drawing.Size(182, 20);
			this.sendModeComboBox.TabIndex = 25;
			this.sendModeComboBox.SelectedIndexChanged += new System.EventHandler(this.SendModeComboBoxSelectedIndexChanged);
			// 
			// sendBtn
			// 
			this.sendBtn.Location = new System.Drawing.Point(704, 21);
			this.sendBtn.Name = "sendBtn";
			this.sendBtn.Size = new System.Drawing.Size(75, 23);
			this.sendBtn.TabIndex = 6;
			this.sendBtn.Text = "送出";
			this.sendBtn.UseVisualStyleBackColor = true;
			this.sendBtn.Click += new System.EventHandler(this.SendBtnClick);
			// 
			// outputTextBox
			// 
			this.outputTextBox.Location = new System.Drawing.Point(16, 21);
			this.outputTextBox.Name = "outputTextBox";
			this.outputTextBox.Size = new System.Drawing.Size(682, 143);
			this.outputTextBox.TabIndex = 0;
			this.outputTextBox.Text = "";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 172);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 23);
			this.label12.TabIndex = 24;
			this.label12.Text = "設備工作模式 :";
			// 
			// clearBtn
			// 
			this.clearBtn.Location = new System.Drawing.Point(704, 50);
			this.clearBtn.Name = "clearBtn";
			this.clearBtn.Size = new System.Drawing.Size(75, 23);
			this.clearBtn.TabIndex = 5;
			this.clearBtn.Text = "清除";
			this.clearBtn.UseVisualStyleBackColor = true;
			this.clearBtn.Click += new System.EventHandler(this.ClearBtnClick);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.clearInputBtn);
			this.groupBox1.Controls.Add(this.inputTextBox);
			this.groupBox1.Location = new System.Drawing.Point(243, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(799, 187);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "資料接收";
			// 
			// clearInputBtn
			// 
			this.clearInputBtn.Location = new System.Drawing.Point(704, 21);
			this.clearInputBtn.Name = "clearInputBtn";
			this.clearInputBtn.Size = new System.Drawing.Size(75, 23);
			this.clearInputBtn.TabIndex = 1;
			this.clearInputBtn.Text = "清除";
			this.clearInputBtn.UseVisualStyleBackColor = true;
			this.clearInputBtn.Click += new System.EventHandler(this.ClearInputBtnClick);
			// 
			// inputTextBox
			// 
			this.inputTextBox.Enabled = false;
			this.inputTextBox.Location = new System.Drawing.Point(6, 21);
			this.inputTextBox.Name = "inputTextBox";
			this.inputTextBox.ReadOnly = true;
			this.inputTextBox.Size = new System.Drawing.Size(692, 149);
			this.inputTextBox.TabIndex = 0;
			this.inputTextBox.Text = "";
			this.inputTextBox.TextChanged += new System.EventHandler(this.InputTextBoxTextChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(12, 205);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(1073, 601);
			this.tabControl1.TabIndex = 12;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.sendDataGroup);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(1065, 576);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "資料傳輸與接收";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.settingGroupBox);
			this.tabPage2.Location = new System.Drawing.Point(4, 21);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(1065, 576);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "裝置參數";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1099, 630);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.connectGroupBox);
			this.Name = "MainForm";
			this.Text = "RDS Tester";
			this.connectGroupBox.ResumeLayout(false);
			this.settingGroupBox.ResumeLayout(false);
			this.argumentGroupBox.ResumeLayout(false);
			this.argumentGroupBox.PerformLayout();
			this.productInfoGroupBox.ResumeLayout(false);
			this.sendDataGroup.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		void ClearBtnClick(object sender, EventArgs e)
		{
			outputTextBox.Text="";
			outputContextBuffer="";
		}
		
		void ConnectBtnClick(object sender, EventArgs e)
		{
			// The button's caption serves as the connection state: "關閉" is shown only while
			// connected.
			if(connectBtn.Text=="關閉")
			{
				closeConnectMode();
			}
			else
			{
				openConnectMode();
			}
		}
		
		private void openConnectMode()
		{
			// Open Port
			
			try
			{
				// The baud rate is parsed from the selected rateComboBox text. If opening fails,
				// the message is shown and no UI state changes.
				port=new SerialPort(comPortBox.Text,Convert.ToInt32(rateComboBox.SelectedItem));
				
				port.DataReceived += new SerialDataReceivedEventHandler(this.port_DataReceived);
				
				port.Open();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message,"連接失敗");
				return;
			}
			
			isConnectOpen=true;
			
			connectGroupBox.Text="連接中......";
			connectBtn.Text="關閉";
			
			comPortBox.Enabled=false;
			
			settingGroupBox.Enabled=true;
			sendDataGroup.Enabled=true;
			
			// The setting group becomes usable, but its info and argument groups stay disabled
			// until setting mode is opened, leaving only openSettingBtn active.
			productInfoGroupBox.Enabled=false;
			argumentGroupBox.Enabled=false;
			
			inputTextBox.Enabled=true;
		}
		
		private void closeConnectMode()
		{
			isConnectOpen=false;
			
			connectGroupBox.Text="連接設定";
			connectBtn.Text="連接";
			
			// Called before port.Close because it writes the close-setting-mode code through the
			// port; it runs on every disconnect, even outside setting mode.
			closeSettingMode();
			
			settingGroupBox.Enabled=false;
			sendDataGroup.Enabled=false;
			settingGroupBox.Enabled=false;
			
			inputTextBox.Enabled=false;
			
			comPortBox.Enabled=true;
			
			port.Close();
		}
		
		void OpenSettingBtnClick(object sender, EventArgs e)
		{
			if(openSettingBtn.Text=="開啟設定模式")
			{
				openSettingMode();
			}
			else
			{
				closeSettingMode();
			}
		}
		
		private void openSettingMode()
		{
			// The command goes out first; the UI then locks data sending while setting mode is
			// active.
			sendCodeByPort(CommandCodeMaker.makeOpenSettingModeCode());
			
			sendDataGroup.Enabled=false;
			
			productInfoGroupBox.Enabled=true;
			argumentGroupBox.Enabled=true;
			loadProductInfoBtn.Enabled=true;	
			
			// Path controls stay disabled until WorkModeBoxSelectedIndexChanged sees the fourth
			// mode selected.
			pathListbox.Enabled=false;
			pathAddBtn.Enabled=false;
			pathDelBtn.Enabled=false;
			pathClearBtn.Enabled=false;
			pathSidAddBtn.Enabled=false;
			
			isProductSettingMode=true;
			openSettingBtn.Text="關閉設定模式";
		}
		
		private void closeSettingMode()
		{
			sendCodeByPort(CommandCodeMaker.makeCloseSettingModeCode());
			
			sendDataGroup.Enabled=true;
			
			isProductSettingMode=false;
			// The product labels are reset so that information from a previous session is not
			// shown after leaving setting mode.
			productNameContent.Text="---None---";
			firmwareVerContent.Text="---None---";
	
			productInfoGroupBox.Enabled=false;
			argumentGroupBox.Enabled=false;
			loadProductInfoBtn.Enabled=false;
			
			openSettingBtn.Text="開啟設定模式";
		}
		
		private void removePathBtnClick(object sender, EventArgs e)
		{
			int selectIndex=pathListbox.SelectedIndex;
			if(selectIndex!=-1)
				pathListbox.Items.RemoveAt(selectIndex);
		}
		
		private void clearBtnClick(object sender, EventArgs e)
		{
			pathListbox.Items.Clear();
		}
		
		private void RateBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Both lists have eight entries in ascending order, so indices can be compared
			// directly. For example, interface index 3 (9600) with transfer index 1 (3200) shows
			// the warning and moves transfer to index 3 (12.8K).
			if(transRateBox.SelectedIndex<interfaceRateBox.SelectedIndex)
			{
				System.Windows.Forms.MessageBox.Show("傳輸速率不應小於介面速率","注意");
				transRateBox.SelectedIndex=interfaceRateBox.SelectedIndex;
			}		
		}
		
		void LoadProductInfoBtnClick(object sender, EventArgs e)
		{
			// The flag is set before sending so that the reply chunks are routed into sb.
			isLoadProductInfo=true;
			sendCodeByPort(CommandCodeMaker.makeProductInfoLoadingCode());
		}
		
		void OutputHexCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			// Checking converts the box text to its hex form; unchecking parses the hex back into
			// bytes and shows them as text.
			if(outputHexCheckBox.CheckState== System.Windows.Forms.CheckState.Checked)
				outputTextBox.Text=hexTrans.transToHex(outputTextBox.Text);
			else
            {
				byte[] temp=hexTrans.toByteArrayWithoutHead(outputTextBox.Text);
				outputTextBox.Text=hexTrans.toString(temp);
            }
		}
		
		void ChangeSettingBtnClick(object sender, EventArgs e)
		{
		    inputTextBox.Text+="\n更改內部參數\n回傳:\n";
		    
			Setting temp=new Setting();
			temp.setInterfaceRate(interfaceRateBox.SelectedIndex);
			temp.setGid(gidTextBox.Text);
			temp.setSid(sidTextBox.Text);
			temp.setTransRate(transRateBox.SelectedIndex);
			temp.setWorkingFrequency(Convert.ToDouble(workFreqTextBox.Text));
			temp.setSendPower(sendPowerBox.SelectedIndex);
			temp.setWorkingMode(workModeBox.SelectedIndex);
			
			foreach(Object obj in this.pathListbox.Items)
			{
			    String str=(String)obj;
			
			    // An entry "1234 01-02" gives gid "1234" and sid "01-02", keeping any suffixes
			    // added by addSidMsgBox.
			    String[] s=str.Split(' ');
			    temp.addPath(s[0],s[1]);  
			}
			
			sendCodeByPort(CommandCodeMaker.makeSettingChangeCode(temp));
				
		}
		
		void ResetSettingBtnClick(object sender, EventArgs e)
		{
			sendCodeByPort(CommandCodeMaker.makeResetSettingCode());
		}
		
		void LoadSettingBtnClick(object sender, EventArgs e)
		{
			inputTextBox.Text+="\n讀入裝置參數\n回傳:\n";
			sendCodeByPort(CommandCodeMaker.makeSettingLoadingCode());
			// Setting the flag after the write is enough: the reply is handled through BeginInvoke
			// on the UI thread, so it cannot be processed before this method returns.
			isLoadDeviceSetting=true;
		}
		
		private void sendCodeByPort(byte[] code)
		{
			// Needs an open port; the buttons that reach this method are enabled only after
			// openConnectMode succeeds.
			port.Write(code, 0, code.Length);
		}
		
		private void WorkModeBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the fourth work-mode entry enables editing of the path list.
			bool SelectPath=(workModeBox.SelectedIndex==3);
			
			pathListbox.Enabled=SelectPath;
			pathAddBtn.Enabled=SelectPath;
			pathDelBtn.Enabled=SelectPath;
			pathClearBtn.Enabled=SelectPath;	
			pathSidAddBtn.Enabled=SelectPath;
		}
		
		void InputTextBoxTextChanged(object sender, EventArgs e)
		{
		    
		}
			
		void ClearInputBtnClick(object sender, EventArgs e)
		{
			inputTextBox.Text="";
		}
		
		void PathSidAddBtnClick(object sender, EventArgs e)
		{
			addSidMsgBox(pathListbox);
		}
		
		void SendModeComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Same rule as the settings tab: the fourth send-mode entry enables the output path
			// controls and their label.
			bool SelectPath=(sendModeComboBox.SelectedIndex==3);
			
			outputPathListBox.Enabled=SelectPath;
			outputPathAddBtn.Enabled=SelectPath;
			outputPathDelBtn.Enabled=SelectPath;
			
			outputPathAddSidBtn.Enabled=SelectPath;
			outputPathClearBtn.Enabled=SelectPath;
			label10.Enabled=SelectPath;
		}
		
		void addPathBtnClick(object sender, EventArgs e)
		{
			addPath(pathListbox);
		}
		
		void OutputPathAddBtnClick(object sender, EventArgs e)
		{
			addPath(outputPathListBox);
		}
		
		void OutputPathAddSidBtnClick(object sender, EventArgs e)
		{
			addSidMsgBox(outputPathListBox);
		}
		
		void OutputPathDelBtnClick(object sender, EventArgs e)
		{
			int selectIndex=outputPathListBox.SelectedIndex;
			if(selectIndex!=-1)
				outputPathListBox.Items.RemoveAt(selectIndex);
		}
		
		void OutputPathClearBtnClick(object sender, EventArgs e)
		{
			outputPathListBox.Items.Clear();
		}
		
		private void addSidMsgBox(ListBox listBox)
		{
			// A path must be selected first, because the device ID is appended to that entry.
			if(listBox.SelectedIndex==-1)
			{
				System.Windows.Forms.MessageBox.Show("請先選取一路徑","提示");
				return;	
			}	
				
			String sid="";
					
			if(InputBox.show("新增設備ID" ,  "輸入設備ID" , ref sid , 2 )!= DialogResult.OK)
				return;
				
			// Appends the ID to the selected entry: "1234 01" with sid "02" becomes "1234 01-02".
			listBox.Items[listBox.SelectedIndex]=listBox.Items[listBox.SelectedIndex]+"-"+sid;
		}
		
		private void addPath(ListBox listBox)
		{
			String gid="";
			String sid="";
			
			// Both dialogs must return OK; cancelling either one adds nothing to the list.
			if(InputBox.show("新增路徑" ,  "輸入群組ID" , ref gid , 4 )!= DialogResult.OK)
				return;

			if(InputBox.show("新增路徑" ,  "輸入設備ID" , ref sid , 2 )!= DialogResult.OK)
				return;
				
			listBox.Items.Add(gid+" "+sid);
		}
		
	}
}
