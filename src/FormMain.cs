/*
 * Holds the form's state and drives a firmware download to the Main or Sub target over the RK
 * command protocol. The constructor fills missing INI keys from application settings; Load lists
 * the serial ports and reads the comm settings; Open and Close create and close the RKComm object
 * whose events feed the receive handler. btnGO_Click runs the whole update on the UI thread: a
 * mode handshake, block transfers of S-Record data for each address range, then a return to normal
 * mode. Each command goes out through SndRkComm and is awaited by polling with
 * Application.DoEvents, either for a response flag (WaitRespons) or for an m_State value
 * (WaitCngStatus).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Mot2Bin;
using IrDAComm;

namespace GX6100_Program_Loader
{
    public partial class FormMain : Form
    {
        //品番
        private const string PNO = "07375";

        const int PC_CMD_POS = 5;      // PC番号3桁目
        const int PC_SUB_CMD_POS = 8;  // コマンドコード1桁目
        /// <summary>
        /// A frame header is STX, two address characters, two channel characters and a
        /// five-character command text such as "92,W,", ten characters in all. Block data and the
        /// reply's result code therefore begin at index 10.
        /// </summary>
        const int PC_DATA_POS = 10;   // データ先頭位置

        const int CMD_HEADER_SIZE = 10;
        /// <summary>
        /// The footer is ETX, two checksum characters and EOT.
        /// </summary>
        const int CMD_FOOTER_SIZE = 4;
        /// <summary>
        /// Address parameter of each data block: eight hex digits plus a comma.
        /// </summary>
        const int TRANSFER_DATA_PARAM_SIZE = 9;

        const int m_InitTcpPort = 0;

        /// <summary>
        /// Seconds each command waits for its reply before an RKException is thrown.
        /// </summary>
        const double TIME_OUT_SEC = 7.0;
        const double WAIT_START_UP_SEC = 20.0;  // FWアップデート開始時起動待ち時間
        /// <summary>
        /// Unanswered RC ticks tolerated in a row while online before falling back to enumConnect.
        /// </summary>
        const int TIME_OUT_RCR_CNT = 2;			// 通信監視タイマ
        const int RETRY_CNT_MAX_RCR = 1;		// 応答コードNG時のリトライ回数
         #region ■□ メンバ ステート ■□
        RKComm m_Comm;
        /// <summary>
        /// Byte at PC_DATA_POS of the last complete reply; every frame overwrites it.
        /// </summary>
        byte m_Result;        // Result data(Hex)

        /// <summary>
        /// m_State takes these values. The receive handler, timer1_Tick and the transfer code all
        /// read and write it, and the four transfer states keep connect, disconnect and CommOpen
        /// from resetting it.
        /// </summary>
        public enum ProcState { enumNop = 0, enumWait, enumConnectIng, enumConnect, enumOnLine, enumTransferContact, enumTransferPreparing, enumTransferReady, enumTransfering, enumTargetFail, enumError, enumErrorUpdaterAddress, enumENStop };
        /// <summary>
        /// Synchronized because it is filled from the comm object's receive event; between events
        /// it holds at most one partial frame.
        /// </summary>
        Queue m_RcvBuffer = Queue.Synchronized(new Queue());

        ProcState m_State = ProcState.enumWait;

        public enum RkCmdAddr { enumRkCmdAddr_Main = 0, enumRkCmdAddr_Sub = 1 };

        public enum TransStep { enumProcMainProg, enumProcMainUpdateA, enumProcMainUpdateB, enumProcMainBoot, enumProcSubProg };
        /// <summary>
        /// Set by btnGO_Click and by getTopAddressMainAB to mark which area is being written.
        /// </summary>
        TransStep m_Step;

        // RK通信コマンド
        public enum RK_Cmd {
            cmd_non, cmd_RCR , cmd_ENR, cmd_WUW, cmd_W0R, cmd_90S_start, cmd_90S_end, cmd_91S, cmd_92S, cmd_92W, cmd_92E, 
            cmd_92G, cmd_92R, cmd_WSR, cmd_WSW, cmd_W8R, cmd_W8W, cmd_93S, cmd_94S, cmd_94W, cmd_94E, cmd_ROW, cmd_num
        };

        /// <summary>
        /// Indexed by (int)RK_Cmd, so entries must stay in enum order. Both 90S entries send the
        /// same text and differ only in the header address that SetHeader chooses. Replies are
        /// matched by searching them for this text.
        /// </summary>
        private string[] RK_Comm_List = new string[] {
            "FF,F,", "RC,R,", "EN,R,", "WU,W,", "W0,R,", 
            "90,S,",                      //FWアップデート準備             コマンドコード;90S 
            "90,S,",                      //FWアップデート完了(通常動作復帰) コマンドコード;90S
            "91,S,",   //FWアップデートコンタクト       コマンドコード;91S 
            "92,S,",  //ｱﾌﾟﾃﾞｰﾀﾊﾟﾗﾒｰﾀ転送開始        ｺﾏﾝﾄﾞｺｰﾄﾞ;92S 
            "92,W,",  //ｱﾌﾟﾃﾞｰﾀ書込み                 ｺﾏﾝﾄﾞｺｰﾄﾞ;92W 
            "92,E,",  //ｱﾌﾟﾃﾞｰﾀﾊﾟﾗﾒｰﾀ転送終了        ｺﾏﾝﾄﾞｺｰﾄﾞ;92E 
            "92,G,",  //ｱﾌﾟﾃﾞｰﾀｽﾃｰﾀｽ確認             ｺﾏﾝﾄﾞｺｰﾄﾞ;92G 
            "92,R,",  //CPU4 Usr ﾗｲﾄｱﾄﾞﾚｽ確認         ｺﾏﾝﾄﾞｺｰﾄﾞ;92R
            "WS,R,",  //CPU2 Hot Run ﾓｰﾄﾞ確認          ｺﾏﾝﾄﾞｺｰﾄﾞ;WSR
            "WS,W,",  //CPU2 Hot Run ﾓｰﾄﾞ設定          ｺﾏﾝﾄﾞｺｰﾄﾞ;WSW
            "W8,R,",
            "W8,W,",
            "93,S,",  //ｱﾌﾟﾃﾞｰﾀ開始準備              ｺﾏﾝﾄﾞｺｰﾄﾞ;93S 
            "94,S,",  //ﾊﾟﾗﾒｰﾀ転送開始準備           ｺﾏﾝﾄﾞｺｰﾄﾞ;94S 
            "94,W,",  //ﾃﾞー ﾀ転送                    ｺﾏﾝﾄﾞｺｰﾄﾞ;94W 
            "94,E,",  //更新完了                       ｺﾏﾝﾄﾞｺｰﾄﾞ;94E 
            "RO,W,",  //モード・パラメータテーブル設定 ｺﾏﾝﾄﾞｺｰﾄﾞ;ROW  
            "FF,F,"
        };
        /// <summary>
        /// The last command sent and not yet answered; cmd_non means idle. timer1_Tick and
        /// btnGO_Click check it before sending.
        /// </summary>
        RK_Cmd m_sndCmdType = RK_Cmd.cmd_non;

        public enum Mode_Type { mode_Normal = 0, mode_FwUpdate = 1, mode_non = 2 };

        /// <summary>
        /// Header address used for RC and the 90S end command, instead of the Main/Sub one.
        /// </summary>
        string m_strCmdFixAddr = "00";

        //固定値
        string m_strCmdCh = "00";

        //受信データ格納
        byte[] m_cmdArray;

        //初期値
        string m_strInitIpAddr = "192.168.1.1";
        int m_BaudRate;
        int m_CycleTime;
        /// <summary>
        /// Parameter sent with WU or W8 to return to normal mode; the next field selects update
        /// mode.
        /// </summary>
        string m_strCom_Param_NormalMode   = "0"; // 通常動作モード設定　値
        string m_strCom_Param_FwUpdateMode = "1"; // FWアップデートモード設定　値

        //リトライ回数
        int m_TimeOutCnt_RCR;

        /// <summary>
        /// Filled from the W0R or W8R reply; it is mode_non until a reply arrives.
        /// </summary>
        Mode_Type m_NowModeType = Mode_Type.mode_non;

        #endregion

        /// <summary>
        /// Parses the S-Record file into blocks; Analyze must run before GetDataLength,
        /// GetChkSumValue and Read.
        /// </summary>
        Mot2BinLibrary rom = new Mot2BinLibrary();
        IniFile m_INI;
        /// <summary>
        /// Set from the 92R reply: true means the reply contained BREAK_ADDRESS. btnGO_Click flips
        /// it between the Other and Current writes.
        /// </summary>
        bool m_UpdaterA;

        /// <summary>
        /// Set by /DE on the command line; only then are the area check boxes shown.
        /// </summary>
        bool m_option;
        string m_ApplicationStartupPath;

        /// <summary>
        /// False with /NOEN, which skips the EN command.
        /// </summary>
        bool m_en = true;
        /// <summary>
        /// Set once the EN reply is accepted, or at once when EN is skipped.
        /// </summary>
        bool m_enOK;

        // S-Recordファイル送信開始から送信終了までの仕様理解 
        // S-Recordファイルのアドレス,データ部を分けて記述,そのデータを送信
        // データをラウンドロビン方式で制御,アドレス,データの個数を指定する

        bool m_IsRevRes_FwUpdateCmd = false;           // ターゲットから応答があったか確認



        //転送データサイズ
        int TRANSFER_DATA_MAX;

		#region ■□ RK通信　フォーマット定義 ■□
        // 本体側へ送信する、[RK通信コードフォーマット]から、
        // 有効エリアのみを列挙したコマンドリスト
        string m_strSndCmd = string.Empty;      // 最後に送信したコマンド
        string m_strCommType = string.Empty;  // "IrDA" or "COM" or others
        /// <summary>
        /// Read from the INI by initComm, or from Settings when the INI has none.
        /// </summary>
        string m_Parity = string.Empty;  // パリティ

		#endregion

        public FormMain()
        {

            #region ■□ コマンドライン引数 ■□

            // /NOEN is matched case-insensitively against every argument, including the executable
            // path.
            string[] cmdLine = System.Environment.GetCommandLineArgs();
            foreach (string arg in cmdLine)
            {
                switch (arg.ToUpper())
                {
                    case "/NOEN":
                        m_en = false;
                        break;
                }
            }
            #endregion

            #region ■□ INIファイルオープン■□

            // The INI file is named after the product and is opened in the current working
            // directory, which can differ from the executable's folder.
            m_ApplicationStartupPath = System.IO.Directory.GetCurrentDirectory();
            m_INI = new IniFile(Path.Combine(m_ApplicationStartupPath, Application.ProductName + ".ini"));

            // A key that is absent from the INI reads as "NA" and is written with its
            // application-setting default, so the later address and size getters find a value.
            if (m_INI.GetValue("COMM", "COMM_METHOD", "NA") == "NA")
            {
                m_INI["COMM", "COMM_METHOD"] = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_METHOD;// "Sirial";
            }
            if (m_INI.GetValue("COMM", "BAUD_RATE", "NA") == "NA")
            {
                m_INI["COMM", "BAUD_RATE"] = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_BAUDRATE.ToString();
            }
            if (m_INI.GetValue("COMM", "PARITY", "NA") == "NA")
            {
                m_INI["COMM", "PARITY"] = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_PARITY;
            }
            if (m_INI.GetValue("COMM", "CYCLE_TIME", "NA") == "NA")
            {
                m_INI["COMM", "CYCLE_TIME"] = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_CYCLE_TIME.ToString();
            }

            if (m_INI.GetValue("MAIN", "BASE_ADDRESS", "NA") == "NA")
            {
                m_INI["MAIN", "BASE_ADDRESS"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BASE_ADDRESS;
            }

            if (m_INI.GetValue("MAIN", "TOP_ADDRESS", "NA") == "NA")
            {
                m_INI["MAIN", "TOP_ADDRESS"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_TOP_ADDRESS;
            }
            if (m_INI.GetValue("MAIN", "BREAK_ADDRESS", "NA") == "NA")
            {
                m_INI["MAIN", "BREAK_ADDRESS"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BREAK_ADDRESS;
            }
            if (m_INI.GetValue("MAIN", "BREAK_ADDRESS_A", "NA") == "NA")
            {
                m_INI["MAIN", "BREAK_ADDRESS_A"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BREAK_ADDRESS_A;
            }
            if (m_INI.GetValue("MAIN", "BREAK_ADDRESS_B", "NA") == "NA")
            {
                m_INI["MAIN", "BREAK_ADDRESS_B"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BREAK_ADDRESS_B;
            }
            
            if (m_INI.GetValue("MAIN", "BOOT_ADDRESS_1", "NA") == "NA")
            {
                m_INI["MAIN", "BOOT_ADDRESS_1"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BOOT_ADDRESS_1;
            }
            if (m_INI.GetValue("MAIN", "BOOT_ADDRESS_0", "NA") == "NA")
            {
                m_INI["MAIN", "BOOT_ADDRESS_0"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BOOT_ADDRESS_0;
            }
            if (m_INI.GetValue("MAIN", "BREAK_ADDRESS_BOOT", "NA") == "NA")
            {
                m_INI["MAIN", "BREAK_ADDRESS_BOOT"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_BREAK_ADDRESS_BOOT;
            }

            if (m_INI.GetValue("MAIN", "TRANSFER_DATA_SIZE", "NA") == "NA")
            {
                m_INI["MAIN", "TRANSFER_DATA_SIZE"] = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_TRANSFER_DATA_SIZE.ToString();
            }

            if (m_INI.GetValue("SUB", "TOP_ADDRESS", "NA") == "NA")
            {
                m_INI["SUB", "TOP_ADDRESS"] = global::GX6100_Program_Loader.Properties.Settings.Default.SUB_TOP_ADDRESS;
            }
            if (m_INI.GetValue("SUB", "BREAK_ADDRESS", "NA") == "NA")
            {
                m_INI["SUB", "BREAK_ADDRESS"] = global::GX6100_Program_Loader.Properties.Settings.Default.SUB_BREAK_ADDRESS;
            }

            if (m_INI.GetValue("SUB", "TRANSFER_DATA_SIZE", "NA") == "NA")
            {
                m_INI["SUB", "TRANSFER_DATA_SIZE"] = global::GX6100_Program_Loader.Properties.Settings.Default.SUB_TRANSFER_DATA_SIZE.ToString();
            }
            #endregion

            // Controls are built only after the INI is ready. The designer checks rdoMain before
            // attaching its CheckedChanged handler, so that handler does not run here.
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            //■□ オプション引数 ■□
            string[] cmdLine = System.Environment.GetCommandLineArgs();
            // /DE is matched case-insensitively.
            foreach (string arg in cmdLine)
            {
                if ("/DE" == arg.ToUpper())
                {
                    m_option = true;
                }
            }

            // Hidden boxes keep their Checked state, which is true from the designer, so without
            // /DE a Main run still writes the main area, both updater areas and the boot loader.
            if (!m_option)
            {
                chkBoot.Visible = false;
                chkMain.Visible = false;
                chkUpdateCurr.Visible = false;
                chkUpdateOther.Visible = false;
            }

            //引数区分により転送データサイズ設定
            int transSize = getTransferDataSize();
            // Buffer size as in the radio handlers: raw bytes for Main, doubled for hex text on
            // Sub.
            if (rdoMain.Checked)
            {
                TRANSFER_DATA_MAX = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + CMD_FOOTER_SIZE + transSize;
            }
            else
            {
                TRANSFER_DATA_MAX = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + CMD_FOOTER_SIZE + transSize * 2;
            }
            m_cmdArray = new byte[TRANSFER_DATA_MAX];

            this.Text = "ALTEVIO GX-6100 Program Loader (Pno." + PNO + ")";

            //■□ ポート名をセット(チェック開始) ■□
            cbxPort.Items.Clear();
            {
                // シリアルポート使用可能リストを取得し表示
                string[] list = System.IO.Ports.SerialPort.GetPortNames();
                foreach (string port in list)
                {
                    cbxPort.Items.Add(port);
                }
                
                // With no serial port at all, the application exits before the handlers below are
                // attached.
                if (cbxPort.Items.Count == 0)
                {
                    MessageBox.Show("Not found available port.");
                    Application.Exit();
                    return;
                }

                // INIファイルの値から、項目選択状態を復元
                string w_CommPort = m_INI["COMM", "PORT"];

                // シリアルポート使用可能リストのチェック
                // INIファイルに保存されているポート名がシリアルポート使用可能リストに存在するか
                // 存在する場合、COMポートセレクトの初期ポートとする、存在しない場合、使用可能リスト先頭をセレクトの初期値とする
                int i = 0;
                // Index 0 is the fallback, and the loop moves to the saved port if the list
                // contains it; for example, a saved COM3 in {COM1, COM3} selects index 1.
                cbxPort.SelectedIndex = i;
                foreach (string port in list)
                {
                    if (w_CommPort == port)
                    {
                        cbxPort.SelectedIndex = i;
                        break;
                    }
                    i++;
                }

                // Attached after the initial selection, so restoring it neither writes the INI nor
                // clears m_sndCmdType.
                cbxPort.SelectedIndexChanged += new EventHandler(this.cbxPort_SelectedIndexChanged);
                EnableGo(false);
                EnableClose(false);

                btnSFile.Click += new System.EventHandler(this.btnSFile_Click);
                btnGO.Click    += new System.EventHandler(this.btnGO_Click);

                tbxSFile.Text = getMotFileFullPath();

                //■□ 通信設定の読込み ■□
                initComm();

                //■□ ステート監視タイマ 開始 ■□
                EnablePort(true);
                // timer2 polls the port list until a port is opened. Its interval is not set, so
                // the Timer default of 100 ms applies.
                timer2.Enabled = true;

                //■■ ログファイル開始 ■■
                string eventLogPath = Path.Combine(System.Windows.Forms.Application.UserAppDataPath + @"\..", "Log");

                // One log file per day, named after the executable with the date appended.
                string logfile = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "." + DateTime.Now.ToString("yyyyMMdd");

                BaseAppLog.Open(eventLogPath, logfile + ".log");
            }
        }

        private void cbxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the chosen port, forgets any outstanding command and passes the new name to an
            // existing comm object.
            string port = cbxPort.Text;

            // INIファイルに現在選択されたCOMポート情報を保存
            m_INI["COMM", "PORT"] = port;
          
            m_sndCmdType = RK_Cmd.cmd_non;

            //通信ポートのポート名を再設定
            if (m_Comm != null && m_Comm.PortName != port)
            {
                m_Comm.PortName = port;
            }
        }

        private void btnSFile_Click(object sender, EventArgs e)
        {

            // A chosen .mot file is shown and saved at once under the current target's section.
            OpenFileDialog od = new OpenFileDialog();

            od.AddExtension = true;
            od.CheckFileExists = true;
            od.CheckPathExists = true;
            od.DefaultExt = ".mot";
            od.Filter = "S format(*.mot)|*.mot";
            od.FilterIndex = 1;
            od.Multiselect = false;
            od.ReadOnlyChecked = true;
            od.ShowReadOnly = false;
            od.RestoreDirectory = true;

            if (od.ShowDialog(this) == DialogResult.OK)
            {
                tbxSFile.Text = od.FileName;
                setMotFileFullPath(tbxSFile.Text);
            }
        }
        private void btnGO_Click(object sender, EventArgs e)
        {
            // Spins until the last command is answered, so the transfer does not start while an RC
            // or EN exchange is pending.
            while (m_sndCmdType != RK_Cmd.cmd_non)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // Inputs stay locked for the run; btnClose_Click at the end re-enables them on success
            // or failure.
            btnSFile.Enabled = tbxSFile.Enabled = tbxAutoFile.Enabled = false;
            EnableGo(false);
            EnablePort(false);

            pbarTranse.Value = 0;

            try
            {
                // An empty or missing file path aborts the run before any command is sent.
                if (tbxSFile.Text.Trim() == "" || !File.Exists(tbxSFile.Text.Trim()))
                {
                    throw new RKException("S file is not specified or does not exist in the folder");
                }

                setMotFileFullPath(tbxSFile.Text.Trim());

                // 転送開始から終了まで、通信ログをファイルに記録する
                m_Comm.needLog = true;

                // The handshake comes first. It throws unless m_State is enumOnLine, and on
                // success it leaves m_State at enumTransfering.
                ActBeforeTransfer_FwUpdateData();

                if (rdoMain.Checked)
                {
                    // Main order: the main area [TOP_ADDRESS, BREAK_ADDRESS), a 92R query for the
                    // updater address, the other updater region, the current one, then the boot
                    // loader. Each check box can skip its step.
                    m_Step = TransStep.enumProcMainProg;
                    //■□ ビルドバイナリからバイナリファイルを作成し、OSに転送する ■□
                    ulong top_address = getTopAddress();
                    ulong break_address = getBreakAddress();
                    ulong base_address = getBaseAddress();

                    if (chkMain.Checked)
                    {
                        Transfer_FwUpdateData(tbxSFile.Text.Trim(), top_address, break_address, base_address);
                    }

                    getCurrent_FwUpdaterAddress();

                    if (chkUpdateOther.Checked)
                    {
                        // The 92R reply sets enumTransfering and m_UpdaterA only when it contains
                        // a known address; otherwise writing the other region is refused with an
                        // exception.
                        if (m_State == ProcState.enumTransfering)
                        {
                            top_address = getTopAddressMainAB();
                            break_address = getBreakAddressMainAB();

                            Transfer_FwUpdateData(tbxSFile.Text.Trim(), top_address, break_address, base_address);
                        }
                        else
                        {
                            throw new RKException(" Updater Address Error !!!");
                        }
                    }

                    if (chkUpdateCurr.Checked)
                    {
                        // Flipping m_UpdaterA swaps the region that getTopAddressMainAB and
                        // getBreakAddressMainAB return. For example, true writes [BREAK_ADDRESS_A,
                        // BREAK_ADDRESS_B) as Other, then false writes [BREAK_ADDRESS,
                        // BREAK_ADDRESS_A) as Current.
                        if (m_UpdaterA)
                        {
                            m_UpdaterA = false;
                        }
                        else
                        {
                            m_UpdaterA = true;
                        }
                        top_address = getTopAddressMainAB();
                        break_address = getBreakAddressMainAB();

                        Transfer_FwUpdateData(tbxSFile.Text.Trim(), top_address, break_address, base_address);
                    }

                    // Boot loader area [BOOT_ADDRESS_0, BREAK_ADDRESS_BOOT), sent at BOOT_ADDRESS_1.
                    if (chkBoot.Checked)
                    {
                        m_Step = TransStep.enumProcMainBoot;
                        Transfer_FwUpdateData(tbxSFile.Text.Trim(), getBootAddress(0), getBreakAddressBoot(), base_address);
                    }
                }
                else
                {
                    // Sub sends a single range and passes its top address as the base.
                    m_Step = TransStep.enumProcSubProg;
                    //■□ ビルドバイナリからバイナリファイルを作成し、クイックデモプログラムに転送する ■□
                    ulong top_address = getTopAddress();
                    ulong break_address = getBreakAddress();

                    ulong base_address = getTopAddress();
                    Transfer_FwUpdateData(tbxSFile.Text.Trim(), top_address, break_address, base_address);
                }

                // 更新最終処理を行う SUB->ROW,MAIN->90_E
                ActAfterTransfer_FwUpdateData();

                MessageBox.Show("Transfer Completed", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (RKException ex)
            {
                // RKException messages come from the protocol, handshake or timeouts and get their
                // own title. Any other exception, such as a non-hex address in the INI, is shown
                // as a plain error.
                MessageBox.Show(ex.Message, "Transmit error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The port is closed after every run, so the next run needs Open and a fresh
            // connection.
            btnClose_Click(sender, e);
        }

        /// <summary>
        /// Announces a range before its data. It sends "address,length,checksum" as 8, 8 and 4 hex
        /// digits with 92S (Main) or 94S (Sub), for example 00010000,00002000,ABCD, and waits for
        /// the reply. rom.Analyze must already have run for this range.
        /// </summary>
        private void Transfer_FwUpdateStart(ulong top_address, ulong break_address)
        {
            string strParam;

            // アップデートデータ 転送先ロードアドレス
            ulong Length = rom.GetDataLength(top_address, break_address);
            ushort SumValue = rom.GetChkSumValue();

            // The boot range is analyzed from BOOT_ADDRESS_0 but announced at BOOT_ADDRESS_1.
            if (top_address == getBootAddress(0))
            {
                strParam = string.Format("{0,8:X8}", getBootAddress(1));
            }
            else
            {
                strParam = string.Format("{0,8:X8}", top_address);
            }
            strParam = strParam + ',';
            strParam = strParam + string.Format("{0,8:X8}", Length);
            strParam = strParam + ',';
            strParam = strParam + string.Format("{0,4:X4}", SumValue);

            if (rdoMain.Checked)
            {
                SndRkComm(RK_Cmd.cmd_92S, strParam);
            }
            else
            {
                SndRkComm(RK_Cmd.cmd_94S, strParam);
            }

            WaitRespons(TIME_OUT_SEC);
        }

        /// <summary>
        /// Sends one range: analyze, announce with Transfer_FwUpdateStart, then one write command
        /// per block of transSize bytes, each awaited before the next. It finishes with 92E and a
        /// 92G status poll for Main, or with 94E for Sub.
        /// </summary>
        private void Transfer_FwUpdateData(string motfile, ulong top_address, ulong break_address, ulong base_address)
        {
            int transSize;

            //引数区分により転送データサイズ設定
            transSize = getTransferDataSize();

            //■■ S-Recordファイル(.mot)から転送データとロードアドレスを作成 ■■
            rom.Analyze(motfile, top_address, break_address, transSize, true);

            //■■ ロードスタート ■■
            Transfer_FwUpdateStart(top_address, break_address);

            ulong DataLength = rom.GetDataLength(top_address, break_address);

            // Block addresses for the boot range start at BOOT_ADDRESS_1, matching the announced
            // address.
            if (top_address == getBootAddress(0))
            {
                top_address = getBootAddress(1);
            }

            // EndAddress is the announced start plus the length. The progress bar counts bytes and
            // steps once per block, before that block is sent.
            ulong EndAddress = top_address + DataLength;

            pbarTranse.Maximum = (int)(EndAddress - top_address);
            pbarTranse.Value = 0;
            pbarTranse.Step = transSize;

            string strAdr = string.Empty;

            // アップデートデータ 転送先ロードアドレス
            string strParam = string.Empty;

            //■□ ヘッダ部 ■□
            if (rdoMain.Checked)
            {
                // The header does not change within a range, so it is built once and copied into
                // every block.
                SetHeader(RK_Cmd.cmd_92W, ref strParam);
            }
            else
            {
                SetHeader(RK_Cmd.cmd_94W, ref strParam);
            }

            //開始位置取得
            int wtmp;

            Byte[] bData = new Byte[transSize];

            // Logging is off during the block loop and is turned back on after it.
            m_Comm.needLog = false;
            while (rom.EndOfData() == false)
            {
                Application.DoEvents();

                lblWriteAddr.Text = top_address.ToString("X");
                lblWriteAddr.Refresh();
                pbarTranse.PerformStep();

                //■□ パラメータ部(アドレス) top_address ■□
                strAdr = string.Format("{0,8:X8}", top_address);
                strAdr = strAdr + ',';

                //■□ パラメータ部(データ)■□
                bData = rom.Read(transSize);

                //■□ 無駄な文字列をなくすため、直接バッファ操作 ■□
                //ヘッダー部
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(strParam), m_cmdArray, strParam.Length);

                //アドレス
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(strAdr), 0, m_cmdArray, PC_DATA_POS, strAdr.Length);

                if (rdoMain.Checked)
                {
                    // Main copies the raw bytes after the address. wtmp is the ETX index, 9 + 10 +
                    // block length, for example 147 for 128 bytes.
                    Array.Copy(bData, 0, m_cmdArray, PC_DATA_POS + strAdr.Length, bData.Length);
                    //■□ データサイズ設定　ヘッダ部、フッダ部、キャラクタ部考慮 ■□
                    wtmp = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + bData.Length;
                }
                else
                {
                    // Sub sends each byte as two hex characters (0x1A becomes "1A"), so the data
                    // text is twice the block length.
                    Array.Copy(System.Text.Encoding.ASCII.GetBytes(ByteAry2Hex(bData, bData.Length)), 0, m_cmdArray, PC_DATA_POS + strAdr.Length, bData.Length * 2);
                    //■□ データサイズ設定　ヘッダ部、フッダ部、キャラクタ部考慮 ■□
                    wtmp = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + (bData.Length * 2);
                }

                int idx = wtmp;

                // Footer: ETX at wtmp, the checksum of bytes 0..wtmp at wtmp+1 and wtmp+2, and EOT
                // at wtmp+3. A full 128-byte Main block ends at index 150 of the 151-byte buffer.
                m_cmdArray[idx++] = (byte)StControlCode.ETX;
                CalculateSum(ref m_cmdArray, idx, idx);
                idx = idx + 2;
                m_cmdArray[idx] = (byte)StControlCode.EOT;

                // Targetに書き込み要求 
                m_Comm.Send(m_cmdArray);
                // フラグを戻し、次の対処が行われた際にどのような場合でも反応することを抑止させる
                m_IsRevRes_FwUpdateCmd = false;
                // m_sndCmdType names this write, so the receive handler accepts its reply and
                // WaitRespons can return.
                if (rdoMain.Checked)
                {
                    m_sndCmdType = RK_Cmd.cmd_92W;
                }
                else
                {
                    m_sndCmdType = RK_Cmd.cmd_94W;
                }
                // ターゲットからの応答待ち
                WaitRespons(TIME_OUT_SEC);

                Application.DoEvents();

                // 最終アドレス + 書き込みサイズ　計算
                top_address += (ulong)transSize;

                // The loop stops at the announced length or at the range end, whichever comes
                // first, even if rom has more data. For example, a 0x2000-byte range with 128-byte
                // blocks sends at most 64 blocks.
                if (EndAddress <= top_address)
                {
                    break;
                }
                else if (break_address <= top_address)
                {
                    break;
                }
            }

            lblWriteAddr.Text = "";
            m_Comm.needLog = true;

            if (rdoMain.Checked)
            {
                //■□ 転送終了 ■□
                SndRkComm(RK_Cmd.cmd_92E, string.Empty);
                // 92E closes the range; the 92G loop below then waits for the target's final
                // status.
                WaitRespons(TIME_OUT_SEC);

                //遅延するためスリープ挿入
                do
                {
                    // Polls 92G every 500 ms. 26 keeps polling, 6 returns, NAK sets enumError and
                    // throws, and any other value polls again. A missing reply still throws after
                    // TIME_OUT_SEC.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);

                    //■□ ステータス確認 ■□
                    SndRkComm(RK_Cmd.cmd_92G, string.Empty);
                    WaitRespons(TIME_OUT_SEC);
                    //処理中
                    if (m_Result == 26)
                    {
                        //無処理
                    }
                    //正常終了
                    else if (m_Result == 6)
                    {
                        return;
                    }
                    //NAK
                    else if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                        throw new RKException("Update failed. [NAK] received");
                    }
                } while (true);
            }
            else
            {
                //■□ 転送終了 ■□
                SndRkComm(RK_Cmd.cmd_94E, string.Empty);
                // Sub ranges end with 94E and have no status poll.
                WaitRespons(TIME_OUT_SEC);
            }
        }

        /// <summary>
        /// Concatenates the first len bytes as two uppercase hex digits each, so {0x1A, 0x05} gives
        /// "1A05".
        /// </summary>
        private string ByteAry2Hex(Byte[] code, int len)
        {
            string buf = "";
            for (int i = 0; i < len; i++)
            {
                buf = buf + code[i].ToString("X2");
            }

            return buf;
        }

        /// <summary>
        /// Sums the first len bytes with byte wrap-around, then returns the two's complement. For
        /// example, 0x80 + 0x90 wraps to 0x10, and 0xF0 is returned.
        /// </summary>
        private Byte CheckSum(Byte[] code, int len)
        {
            Byte sum = 0;
            for (int i = 0; i < len; i++)
            {
                sum = (Byte)(sum + code[i]);
            }
            sum = (Byte)((~sum) + 1);
            return sum;
        }

        /// <summary>
        /// Builds STX, the two-character address, channel "00" and the command text. For example,
        /// Sub W8R gives STX "01" "00" "W8,R,", the ten characters that PC_DATA_POS assumes. The
        /// command text is also shown in the status box.
        /// </summary>
        public void SetHeader(RK_Cmd cmdType, ref string strCmdData)
        {
            strCmdData = ((char)StControlCode.STX).ToString();

            switch (cmdType)
            {
                case RK_Cmd.cmd_RCR:                       // RC応答コマンド。号機は「0」固定
                case RK_Cmd.cmd_90S_end:                   // FW更新完了
                    strCmdData = strCmdData + m_strCmdFixAddr;   // IO・PCの固定値
                    break;
                default:
                    strCmdData = strCmdData + getRkCmdAddr();
                    break;
            }

            strCmdData = strCmdData + m_strCmdCh; // 固定値：0

            strCmdData = strCmdData + RK_Comm_List[(int)cmdType];

            lblSndData.Text = RK_Comm_List[(int)cmdType];

            Application.DoEvents();
        }

        /// <summary>
        /// Appends ETX, then the checksum of everything before it including STX and ETX, then EOT.
        /// </summary>
        public void SetFooter(ref string strCmdData)  // フッタ部
        {
            strCmdData = strCmdData + ((char)StControlCode.ETX).ToString();
            strCmdData = strCmdData + CalculateSum(strCmdData);
            strCmdData = strCmdData + ((char)StControlCode.EOT).ToString();

        }

        /// <summary>
        /// ヘッダー、フッダー付きのRK通信コマンドを送信する。
        /// </summary>
        /// <param name="cmdType"></param>
        /// <param name="strParam"></param>
        public void SndRkComm(RK_Cmd cmdType, string strParam)
        {
            // Sends the header, the optional parameter and the footer as one string, then records
            // the command. Clearing m_IsRevRes_FwUpdateCmd and setting m_sndCmdType make the
            // receive handler accept only a reply to this command.
            string sendData = string.Empty;

            SetHeader(cmdType, ref sendData);

            if (!string.IsNullOrEmpty(strParam))
            {
                sendData += strParam;
            }

            SetFooter(ref sendData);

            m_Comm.Send(sendData);
            m_IsRevRes_FwUpdateCmd = false;
            
            m_strSndCmd = sendData;
            m_sndCmdType = cmdType;
        }

        /// <summary>
        /// Polls m_State while pumping messages, until it equals any state in stopWaitStatus.
        /// enumError throws strErr, and passing the deadline throws strTimeOut. On each pass a
        /// matching state is tested before enumError. The list is only read.
        /// </summary>
        public void WaitCngStatus(double waitTime, ref List<ProcState> stopWaitStatus, string strErr, string strTimeOut)
        {
            DateTime timeout = System.DateTime.Now.AddSeconds(waitTime);

            bool isBreak = false;

            do
            {

                // 外部決定データからボード状態が変更したら、待ち状態から抜ける
                stopWaitStatus.ForEach(status =>
                {
                    if (m_State == status)
                    {
                        isBreak = true;
                    }
                });

                if (isBreak)
                {
                    // On success, either the recorded command text or, when none is recorded,
                    // m_cmdArray is cleared. m_sndCmdType returns to idle so that the next command
                    // may be sent.
                    if (string.IsNullOrEmpty(m_strSndCmd))
                    {
                        // まだ、何もコマンドを送信していなければ
                        // S->P 受信バッファを初期化する
                        Array.Clear(m_cmdArray, 0, TRANSFER_DATA_MAX);
                    }
                    else
                    {
                        // 前回実施したコマンドを初期化する
                        m_strSndCmd = string.Empty;
                    }

                    m_sndCmdType = RK_Cmd.cmd_non;
                    return;
                }

                // ターゲットが通信断絶した場合の回避を追加
                if (m_State == ProcState.enumError)
                {
                    throw new RKException(strErr);
                }

                Application.DoEvents();

            } while (timeout >= System.DateTime.Now);

            throw new RKException(strTimeOut);
        }

        /// <summary>
        /// Waits for the receive handler to set m_IsRevRes_FwUpdateCmd. m_State is not checked
        /// here, so a reply that only sets enumError ends as a timeout.
        /// </summary>
        private void WaitRespons(double waitTime)
        {
            Application.DoEvents();

            // 指定時間待ち状態にする
            DateTime timeout = System.DateTime.Now.AddSeconds(waitTime);
            string strErr;
            // ターゲットからの応答待ち
            do
            {
                if (m_IsRevRes_FwUpdateCmd)
                {
                    if (string.IsNullOrEmpty(m_strSndCmd))
                    {
                        // コマンドが無い時は配列初期化を行う
                        Array.Clear(m_cmdArray, 0, TRANSFER_DATA_MAX);
                    }
                    else
                    {
                        // 使用後はアドレス初期化が望ましい
                        m_strSndCmd = string.Empty;
                    }

                    // 次のコマンドが受付られる状態にする
                    m_sndCmdType = RK_Cmd.cmd_non;

                    return;
                }

                Application.DoEvents();

            } while (timeout >= System.DateTime.Now);

            // The timeout is written to the log with a timestamp before the exception is thrown.
            strErr = string.Format("{0} No response (Timeout)"
                , System.DateTime.Now.ToString("HH:mm:ss.fff")
                , BaseComm.ConvertRecvText(m_cmdArray, m_cmdArray.Length));

            BaseAppLog.WriteLine(strErr);
            throw new RKException("No response (Timeout)");
        }

        /// <summary>
        /// Puts the target into update mode and waits for its contact reply; it requires enumOnLine
        /// and throws otherwise.
        /// </summary>
        private void ActBeforeTransfer_FwUpdateData()
        {
            List<ProcState> waitState = new List<ProcState>();

            if (m_State == ProcState.enumOnLine)
            {
                // Entering a transfer state first keeps connect and disconnect events and CommOpen
                // from resetting m_State during the handshake, and timer1_Tick then only shows
                // text.
                m_State = ProcState.enumTransferContact;
                m_NowModeType = Mode_Type.mode_non;

                waitState.Clear();
                // The W0R or W8R reply handler sets enumTransferPreparing and m_NowModeType.
                waitState.Add(ProcState.enumTransferPreparing);

                if (rdoMain.Checked)
                {
                    //■□ 状態(0：通常モード、1：FW更新モード)  ■□
                    SndRkComm(RK_Cmd.cmd_W0R, string.Empty);
                    //これまでのクロージャー使用とは次元の違いが非常に巨大なのであえて例外使用
                    WaitCngStatus(TIME_OUT_SEC, ref waitState, "The transfer destination is not ready. [NAK] received", "No response (Timeout)");

                    //■□ FW更新モードが立上ってない場合、 ■□
                    if (m_NowModeType == Mode_Type.mode_Normal)
                    {
                        //■□ FWアップデートモードに設定 ■□
                        SndRkComm(RK_Cmd.cmd_WUW, m_strCom_Param_FwUpdateMode);		// FWアップデートモード設定　
                        WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機

                        //■□ FWアップデート準備応答に設定 ■□
                        SndRkComm(RK_Cmd.cmd_90S_start, string.Empty);	   // FWアップデート準備応答　	
                        WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機

                        // After the mode change the target gets up to WAIT_START_UP_SEC (20 s) to
                        // restart; the wait ends early only if m_State becomes enumConnect.
                        WaitTargetTime(WAIT_START_UP_SEC);
                    }

                    // From enumTransferReady, the 91S contact reply moves the state to
                    // enumTransfering, which the final WaitCngStatus waits for.
                    m_State = ProcState.enumTransferReady;
                    waitState.Clear();
                    waitState.Add(ProcState.enumTransfering);
                    
                    //■□ FWアップデートコンタクト要求コマンド送信 ■□
                    SndRkComm(RK_Cmd.cmd_91S, string.Empty);
                }
                else
                {
                    //■□ 状態(0：通常モード、1：FW更新モード)  ■□
                    SndRkComm(RK_Cmd.cmd_W8R, string.Empty);
                    //これまでのクロージャー使用とは次元の違いが非常に巨大なのであえて例外使用
                    WaitCngStatus(TIME_OUT_SEC, ref waitState, "The transfer destination is not ready. [NAK] received", "No response (Timeout)");

                    //■□ FW更新モードが立上ってない場合、 ■□
                    if (m_NowModeType == Mode_Type.mode_Normal)
                    {
                        //■□ FWアップデート（FWアップデートモード）に設定 ■□
                        SndRkComm(RK_Cmd.cmd_W8W, m_strCom_Param_FwUpdateMode);	     // FWアップデートモード設定　
                        // Sub switches modes with W8W and confirms with a second W8R, instead of a
                        // fixed start-up wait.
                        WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機

                        //■□ 状態確認 ■□
                        SndRkComm(RK_Cmd.cmd_W8R, string.Empty);
                        WaitRespons(TIME_OUT_SEC);
                    }

                    m_State = ProcState.enumTransferReady;
                    waitState.Clear();
                    waitState.Add(ProcState.enumTransfering);
                    
                    //■□ FWアップデートデータ更新コンタクト要求コマンド送信 ■□
                    SndRkComm(RK_Cmd.cmd_93S, string.Empty);
                }

                //これまでのクロージャー使用とは次元の違いが非常に巨大なのであえて例外使用
                WaitCngStatus(TIME_OUT_SEC, ref waitState, "The transfer destination is not ready. [NAK] received", "No response (Timeout)");
            }
            else
            {
                throw new RKException("PC Appli Status Error");
            }

        }
        /// <summary>
        /// The 92R reply handler sets m_UpdaterA and enumTransfering, or sets enumError when the
        /// reply contains neither known address.
        /// </summary>
        private void getCurrent_FwUpdaterAddress()
        {
            //■□「92 R」更新モジュール 書込みアドレス確認■■
            SndRkComm(RK_Cmd.cmd_92R, string.Empty);
            WaitRespons(TIME_OUT_SEC);
        }
        /// <summary>
        /// Returns the target to normal mode: WU 0 then 90S (sent with the fixed "00" address) for
        /// Main, or W8 0 then RO for Sub.
        /// </summary>
        private void ActAfterTransfer_FwUpdateData()
        {
            //■□ 通常動作モード(通常動作モード)に設定 ■□
            if (rdoMain.Checked)
            {
                SndRkComm(RK_Cmd.cmd_WUW, m_strCom_Param_NormalMode);		// 通常動作モード(通常動作モード)設定　
                WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機

                //■□ FWアップデート完了応答に設定 ■□
                SndRkComm(RK_Cmd.cmd_90S_end, string.Empty);	   // FWアップデート完了応答　
                WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機
            }
            else
            {
                //■□ FWアップデート（通常動作モード）に設定 ■□
                SndRkComm(RK_Cmd.cmd_W8W, m_strCom_Param_NormalMode);	     // 通常動作モード(通常動作モード)設定　
                WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機

                //■□ 準備完了応答に戻す ■□
                SndRkComm(RK_Cmd.cmd_ROW, string.Empty);
                WaitRespons(TIME_OUT_SEC);	// コマンド正常受信待機
            }

            m_strSndCmd = string.Empty;
        }

        /// <summary>
        /// Pumps messages for up to waitTime seconds and returns early if m_State becomes
        /// enumConnect; it never throws.
        /// </summary>
        private void WaitTargetTime(double waitTime)
        {
            //FWアップデート開始時起動待ち

            // 指定時間待ち状態にする
            DateTime timeout = System.DateTime.Now.AddSeconds(waitTime);

            // ターゲットからの応答待ち
            do
            {
                // 受信応答を元に状態遷移
                Application.DoEvents();

                //OnLine確認
                if (m_State == ProcState.enumConnect)
                {
                    return;
                }
            } while (timeout >= System.DateTime.Now);
        }

        /// <summary>
        /// Stores the text returned by getStrCommType for Serial in the INI. It is called on timer1
        /// ticks in the connecting states and on close.
        /// </summary>
        private void updateEnabledPort()
        {
            m_strCommType = m_Comm.getStrCommType(CommType.Serial);
            m_INI["COMM", "COMM_METHOD"] = m_strCommType;
        }

        /// <summary>
        /// Reads the comm method, baud rate, parity and cycle time from the INI, falling back to
        /// application settings for an empty or non-numeric value. CommOpen passes these values to
        /// RKComm.
        /// </summary>
        private void initComm()
        {
            m_strCommType = m_INI["COMM", "COMM_METHOD"];
            if (string.IsNullOrEmpty(m_strCommType))
            {
                m_strCommType = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_METHOD;
            }

            if (!int.TryParse(m_INI["COMM", "BAUD_RATE"], out m_BaudRate))
            {
                m_BaudRate = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_BAUDRATE;
            }

            m_Parity = m_INI["COMM", "PARITY"];
            if (string.IsNullOrEmpty(m_Parity))
            {
                m_Parity = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_PARITY;
            }

            if (!int.TryParse(m_INI["COMM", "CYCLE_TIME"], out m_CycleTime))
            {
                m_CycleTime = global::GX6100_Program_Loader.Properties.Settings.Default.COMM_CYCLE_TIME;
            }
        }

        /// <summary>
        /// Closes any previous comm object and resets m_State to enumWait unless a transfer is
        /// running. It then builds a new RKComm sized by TRANSFER_DATA_MAX, so the buffer size must
        /// already be set.
        /// </summary>
        private void CommOpen(string strPortName)
        {
            if (m_Comm != null)
            {
                m_Comm.Close();
            }

            //■□ 何か処理（)中は、新規にインスタンス生成要求が毎回入る。
            //■□ 回避できてなかったので、無処理の場合のみ通信用インスタンスを生成
            if (m_State != ProcState.enumTransferContact &&
                m_State != ProcState.enumTransferPreparing &&
                m_State != ProcState.enumTransferReady &&
                m_State != ProcState.enumTransfering)
            {
                //■□ 初期化 ■□
                m_State = ProcState.enumWait;
            }



            //■□ 通信ポートのインスタンス生成要求(RKComm.csを通して生成される) ■□
            m_Comm = new RKComm(m_strCommType, TRANSFER_DATA_MAX, strPortName, m_BaudRate, m_Parity, m_CycleTime, m_strInitIpAddr, m_InitTcpPort);

            //■□ 通信ポートに受信される度に呼び出されるイベントハンドル登録 ■□
            m_Comm.OnConnect += new EventHandler<CommEventArgs>(this.Comm_OnConnect);     //接続
            m_Comm.OnCannotConnect += new EventHandler<CommEventArgs>(this.Comm_OnCannotConnect); //接続失敗
            m_Comm.OnDisconnect += new EventHandler<CommEventArgs>(this.Comm_OnDisconnect);       //切断
            m_Comm.OnComm += new EventHandler<CommEventArgs>(this.Comm_OnComm);       //通信処理ハンドラ

            
            // Opened only after all four handlers are attached, so no early event goes unhandled.
            m_Comm.Open();

            m_INI["COMM", "COMM_METHOD"] = m_Comm.getStrCommType();
        }

        /// <summary>
        /// Switches timers: timer2 stops polling the port list and timer1 starts the state machine.
        /// An empty port name does nothing.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (cbxPort.Text != "")
            {
                //■□ ステータス確認タイマ停止■□
                timer2.Enabled = false;

                //■□ portが開いて無ければ、開く ■□
                CommOpen(cbxPort.Text);

                //■□ ステータス確認タイマ開始 ■□
                timer1.Enabled = true;

                //■□ COMポート無効化 ■□
                EnablePort(false);
                //■□ オープンボタンを無効 ■□
                EnableOpen(false);
                //■□ クローズボタン有効 ■□
                EnableClose(true);
            }
        }

        /// <summary>
        /// Ends any session: it forgets the pending command, closes the port, switches from timer1
        /// back to timer2 and re-enables the inputs that btnGO_Click locked. checkCOM and
        /// btnGO_Click also call it.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            //■□ 停止要求化コマンド ■□
            m_sndCmdType = RK_Cmd.cmd_non;

            m_State = ProcState.enumWait;

            //■□ 通信ポートを閉じる ■□
            if (m_Comm != null)
            {
                m_Comm.Close();
                updateEnabledPort();
            }

            timer1.Enabled = false;
            timer2.Enabled = true;

            //■□ COMポート有効化 ■□
            EnablePort(true);
            //■□ オープンボタンを有効 ■□
            EnableOpen(true);

            //■□ クローズボタンを無効 ■□
            EnableClose(false);

            btnSFile.Enabled = tbxSFile.Enabled = tbxAutoFile.Enabled = true;
            m_State = ProcState.enumWait;
            pbarTranse.Value = 0;

            lblSndData.Text = lblWriteAddr.Text = "";

            //■□ ステータスメッセージ変更 ■□
            tsslState.Text = " Ready...";

            EnableGo(false);
        }

        /// <summary>
        /// Compares the system's serial port list with the combo box. If the selected port is
        /// listed and the counts match, nothing happens; otherwise the list is rebuilt, the
        /// connection is closed and a port is reselected.
        /// </summary>
        private void checkCOM(object sender, EventArgs e)
        {
            bool updated = false;
            //■□ シリアルポート使用不可時対応(開始) ■□

            string crntPort = cbxPort.Text;

            string[] list = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port in list)
            {
                if (port == crntPort)
                {
                    // Example: items {COM1, COM3} with COM3 selected and a system list {COM1,
                    // COM3} return here. If COM4 appears, COM3 is still found but the counts
                    // differ, so the list is rebuilt and COM3 is kept.
                    if (cbxPort.Items.Count == list.Length)
                    {
                        return;
                    }
                    updated = true;
                    break;
                }
            }


            // シリアルポート使用可能リストを取得し表示
            cbxPort.Items.Clear();
            foreach (string port in list)
            {
                cbxPort.Items.Add(port);
                crntPort = updated ? crntPort : port;
            }

            btnClose_Click(sender, e);

            // crntPort is the current port when it is still listed, else the last listed one. Setting
            // Text fires SelectedIndexChanged, which saves the port to the INI.
            if (updated)
            {
                cbxPort.Text = crntPort;
            }
            else
            {
                cbxPort.Text = crntPort;
            }
        }

        /// <summary>
        /// While no port is open, the port list is checked on every tick.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            checkCOM(sender, e);
        }

        /// <summary>
        /// Marks protocol, handshake and timeout failures so that btnGO_Click shows them under a
        /// transmit-error title.
        /// </summary>
        public class RKException : Exception
        {
            public RKException()
            {
            }

            public RKException(string Message) : base(Message)
            {
            }

            public RKException(string Message, Exception Ex) : base(Message, Ex)
            {
            }
        }

        /// <summary>
        /// Used by the Enable* helpers to re-invoke themselves on the UI thread.
        /// </summary>
        private delegate void EnableCloseCallback(bool state);
        private delegate void EnableGoCallback(bool state);
        private delegate void EnableOpenCallback(bool state);
        private delegate void EnablePortCallback(bool state);

    }
}
