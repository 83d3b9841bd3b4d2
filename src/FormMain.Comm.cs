/*
 * Maps the Main/Sub radio choice to INI address keys, builds and checksums RK command frames, and
 * runs the connection state machine behind the loader form. Comm_OnComm assembles the comm
 * object's bytes into one STX…EOT frame and checks that it answers the last command sent
 * (m_sndCmdType). It then updates m_State, m_Result, m_UpdaterA and m_IsRevRes_FwUpdateCmd, which
 * the form's wait loops poll. timer1_Tick reads m_State every second to connect, keep the line
 * alive with RC, send EN once and show status text. The radio handlers resize the send buffer for
 * the chosen target.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Mot2Bin;
using IrDAComm;

namespace GX6100_Program_Loader
{
    public partial class FormMain : Form
    {
        #region S-Recordについて
        /// <summary>
        /// S-Recordファイルのフルパスを取得する。（引数によって、MAINとSUB）
        /// </summary>
        /// <returns></returns>
        private string getMotFileFullPath()
        {
            string ret;
            // The path is stored per target: a checked rdoMain picks the MAIN section and anything
            // else the SUB section, so the value follows the radio button at call time.
            if (rdoMain.Checked)
            {
                ret = m_INI["MAIN", "ROM_FILE"];
            }
            else
            {
                ret = m_INI["SUB", "ROM_FILE"];
            }
            return ret;
        }

        /// <summary>
        /// Writes under the same section that getMotFileFullPath reads, so a later read with the
        /// same radio state returns this path.
        /// </summary>
        private void setMotFileFullPath(string strFullPath)
        {
            if (rdoMain.Checked)
            {
                m_INI["MAIN", "ROM_FILE"] = strFullPath;
            }
            else
            {
                m_INI["SUB", "ROM_FILE"] = strFullPath;
            }
        }

        /// <summary>
        /// S-Recordファイルのロードアドレス（先頭アドレス）を取得する。（引数によって、MAINとSUB）
        /// </summary>
        /// <returns></returns>
        private ulong getTopAddress()
        {
            ulong adr;
            // TOP_ADDRESS is parsed as hexadecimal, so "00010000" gives 65536; a value that is not
            // hex makes Convert.ToUInt64 throw FormatException.
            if (rdoMain.Checked)
            {
                adr = Convert.ToUInt64(m_INI["MAIN", "TOP_ADDRESS"], 16);
            }
            else
            {
                adr = Convert.ToUInt64(m_INI["SUB", "TOP_ADDRESS"], 16);
            }
            return adr;
        }
        /// <summary>
        /// MAINのA/B領域の先頭アドレスを取得する。
        /// </summary>
        /// <returns></returns>
        private ulong getTopAddressMainAB()
        {

            // Besides returning where the updater region to write starts, this sets m_Step. With
            // m_UpdaterA true the region starts at BREAK_ADDRESS_A and the step is UpdateB;
            // otherwise it starts at BREAK_ADDRESS and the step is UpdateA. Paired with
            // getBreakAddressMainAB this gives [BREAK_ADDRESS_A, BREAK_ADDRESS_B) or
            // [BREAK_ADDRESS, BREAK_ADDRESS_A).
            ulong Adr;

            //引数区分によりアドレス変更
            if (m_UpdaterA)
            {
                Adr = Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS_A"], 16);
                m_Step = TransStep.enumProcMainUpdateB;
            }
            else
            {
                Adr = Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS"], 16);
                m_Step = TransStep.enumProcMainUpdateA;
            }

            return Adr;
        }

        /// <summary>
        /// S-Recordファイルのロードアドレス（終了アドレス）を取得する。（引数によって、MAINとSUB）
        /// </summary>
        /// <returns></returns>
        private ulong getBreakAddress()
        {

            // End bound of the target's area; Transfer_FwUpdateData stops sending blocks once the
            // next block address reaches it.
            ulong Adr;

            //引数区分によりアドレス変更
            if (rdoMain.Checked)
            {
                Adr = Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS"], 16);
            }
            else
            {
                Adr = Convert.ToUInt64(m_INI["SUB", "BREAK_ADDRESS"], 16);
            }

            return Adr;

        }

        /// <summary>
        /// MAINのベースアドレスを取得する。
        /// </summary>
        /// <returns></returns>
        private ulong getBaseAddress()
        {
            // Only the MAIN section has a base address; the Sub transfer passes its top address in
            // this role instead.
            return Convert.ToUInt64(m_INI["MAIN", "BASE_ADDRESS"], 16);
        }

        /// <summary>
        /// ブートローダのアドレスを取得する。
        /// </summary>
        /// <returns></returns>
        private ulong getBootAddress(int block)
        {
            // Block 0 is the start of the boot range that the S-Record data is analyzed from; any
            // other block number selects BOOT_ADDRESS_1, which the transfer code announces and
            // writes to in place of block 0.
            ulong Adr;

            if (block == 0)
            {
                Adr = Convert.ToUInt64(m_INI["MAIN", "BOOT_ADDRESS_0"], 16);
            }
            else
            {
                Adr = Convert.ToUInt64(m_INI["MAIN", "BOOT_ADDRESS_1"], 16);
            }

            return Adr;
        }
        /// <summary>
        /// ブートローダの終了アドレスを取得する。
        /// </summary>
        /// <returns></returns>
        private ulong getBreakAddressBoot()
        {
            // End of the boot range that pairs with BOOT_ADDRESS_0 in the boot transfer.
            return Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS_BOOT"], 16);
        }
        /// <summary>
        /// MAINのA/B領域の終了アドレスを取得する。
        /// </summary>
        /// <returns></returns>
        private ulong getBreakAddressMainAB()
        {
            // Pairs with getTopAddressMainAB: m_UpdaterA true ends the region at BREAK_ADDRESS_B,
            // false at BREAK_ADDRESS_A. Both read m_UpdaterA, so it must not change between the
            // two calls.
            ulong adr;
            if (m_UpdaterA)
            {
                adr = Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS_B"], 16);
            }
            else
            {
                adr = Convert.ToUInt64(m_INI["MAIN", "BREAK_ADDRESS_A"], 16);
            }

            return adr;
        }

        /// <summary>
        /// RK通信コマンド内で使用するパラメータ№(データ№もしくは、機器№。)
        /// </summary>
        /// <returns></returns>
        private string getRkCmdAddr()
        {
            // Builds the two-character address field of the command header: "0" plus the enum
            // value, so Main gives "00" and Sub gives "01". The fixed ten-character header layout
            // depends on this being exactly two characters.
            int intMode;
            //引数区分によりアドレス変更
            if (rdoMain.Checked)
            {
                intMode = (int)RkCmdAddr.enumRkCmdAddr_Main;
            }
            else
            {
                intMode = (int)RkCmdAddr.enumRkCmdAddr_Sub;
            }

            return "0" + intMode.ToString();
        }
        #endregion

        #region RK通信　それ以前
        int getTransferDataSize()
        {
            // Data bytes per write block for the selected target. An INI value that does not parse
            // as an integer falls back to the application setting. The result sizes both
            // m_cmdArray and each rom.Read, so both must come from the same radio state.
            int size;
            //引数区分により転送データサイズ変更
            if (rdoMain.Checked)
            {
                if (!int.TryParse(m_INI["MAIN", "TRANSFER_DATA_SIZE"], out size))
                {
                    size = global::GX6100_Program_Loader.Properties.Settings.Default.MAIN_TRANSFER_DATA_SIZE;
                }
            }
            else
            {
                if (!int.TryParse(m_INI["SUB", "TRANSFER_DATA_SIZE"], out size))
                {
                    size = global::GX6100_Program_Loader.Properties.Settings.Default.SUB_TRANSFER_DATA_SIZE;
                }
            }
            return size;
        }
        /// <summary>
        /// 合計値の算出
        /// </summary>
        /// <returns>算出した合計値</returns>
        public string CalculateSum(string calStr)
        {
            // Adds the character codes, negates the total and keeps the last two characters of its
            // hex text, so the characters plus this byte sum to zero modulo 256. Example: "AB"
            // gives 65+66=131, and -131 formats as FFFFFF7D, so "7D" is returned; 131+0x7D=256.
            int sum = 0;

            char[] calChars = calStr.ToCharArray();

            foreach (char calChar in calChars)
            {
                sum = sum + calChar;
            }

            string next = string.Format("{0,4:X}", -sum);

            next = next.Substring(next.Length - 2, 2).PadLeft(2, '0');

            return next;
        }
        /// <summary>
        /// 合計値の算出
        /// </summary>
        public void CalculateSum(ref byte[] calArray, int dataSize, int sumStartIdx)
        {
            // Applies the same rule to bytes. It sums the first dataSize bytes, takes the low byte
            // of the two's complement and writes it as two ASCII hex characters at sumStartIdx, in
            // place. Example: bytes summing 0x1F3 give 0x0D, written as "0D".
            // Transfer_FwUpdateData passes the index just past ETX for both arguments, so the sum
            // covers STX through ETX and lands right after it.
            int sum = 0, i;

            for (i = 0; i < dataSize; i++)
            {
                sum = sum + calArray[i];
            }

            Byte sum8 = (Byte)((~sum) + 1);
            string calStr = sum8.ToString("X2");

            Array.Copy(System.Text.Encoding.ASCII.GetBytes(calStr), 0, calArray, sumStartIdx, calStr.Length);
        }

        /// <summary>
        /// 接続ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Comm_OnConnect(object sender, CommEventArgs e)
        {

            //インスタンス作成直後はtimerで以下のステートが設定される。
            //enumWait
            //enumConnectIng
            //次にConnectした時にインスタンスからイベントハンドルが呼ばれる。
            switch (m_State)
            {
                // Connection events during any of the four transfer states are ignored, so a
                // reconnect cannot pull m_State away from what the transfer wait loops track.
                // Otherwise the state becomes enumConnect, which timer1_Tick answers with an RC
                // command.
                case ProcState.enumTransferContact:
                    return;
                case ProcState.enumTransferPreparing:
                    return;
                case ProcState.enumTransferReady:
                    return;
                case ProcState.enumTransfering:
                    return;
            }

            m_State = ProcState.enumConnect;
        }

        /// <summary>
        /// A failed connection attempt leaves m_State as it is.
        /// </summary>
        private void Comm_OnCannotConnect(object sender, CommEventArgs e)
        {

        }

        private void Comm_OnDisconnect(object sender, CommEventArgs e)
        {
            switch (m_State)
            {
                // As in Comm_OnConnect, a disconnect during the transfer states is ignored; a
                // running transfer then ends only by a reply or by its own timeout.
                case ProcState.enumTransferContact:
                    return;
                case ProcState.enumTransferPreparing:
                    return;
                case ProcState.enumTransferReady:
                    return;
                case ProcState.enumTransfering:
                    return;
            }

            // Returning to enumWait lets timer1_Tick start a new connection. Clearing m_enOK makes
            // the next online phase send EN again when m_en is set.
            m_State = ProcState.enumWait;
            m_enOK = false;
        }

        /// <summary>
        /// 通信データ受信ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Comm_OnComm(object sender, CommEventArgs e)
        {
            // One frame is reassembled across calls: m_RcvBuffer keeps its bytes between receive
            // events until an EOT arrives, so a frame split over several chunks is still handled.
            bool IsRecvComplete = false;

            foreach (Byte b in e.ReceiveArray)
            {
                // While the buffer is empty, bytes before the first STX are dropped, so stray
                // bytes never start a frame.
                if (m_RcvBuffer.Count == 0)
                {
                    // STX以外は読み捨てる
                    if (b == (byte)StControlCode.STX)
                    {
                        m_RcvBuffer.Enqueue(b);

                    }
                }
                else
                {
                    m_RcvBuffer.Enqueue(b);

                    // At EOT the frame is complete; later bytes in the same chunk are not read,
                    // and the buffer is cleared at the end of the handler.
                    if (b == (byte)StControlCode.EOT)
                    {
                        IsRecvComplete = true;
                        break;
                    }
                }
            }

            //終了コード(EOT)受信完了
            if (IsRecvComplete == false)
            {
                return;
            }

            // From here m_RcvBuffer holds exactly one frame, starting with STX and ending with
            // EOT.
            Byte[] recv = new byte[m_RcvBuffer.Count];
            m_RcvBuffer.CopyTo(recv, 0);

            // Index 10 (PC_DATA_POS) is the first byte after the ten-character header. It is kept
            // as the result code that the branches below and the form's 92G status poll test.
            m_Result = recv[PC_DATA_POS];

            // The text from after STX is used only for substring matching. A reply that does not
            // contain the text of the last command, such as "RC,R," after RC, changes no state,
            // but the buffer is still cleared.
            string recvData = System.Text.Encoding.ASCII.GetString(recv, 1, m_RcvBuffer.Count - 1);
            // 最後に送信したコマンドへの応答か確認
            if (recvData.Contains(RK_Comm_List[(int)m_sndCmdType]))
            {
                #region RK通信動作状態ステートマシン

                //■ 初期化 ■
                if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_RCR]))
                {
                    // An RC reply that carries the configured model name puts the form online.
                    // Clearing m_sndCmdType marks the RC as answered, so timer1_Tick sends the
                    // next one.
                    if (recvData.Contains(global::GX6100_Program_Loader.Properties.Settings.Default.MODEL_NAME))
                    {
                        m_State = ProcState.enumOnLine;
                        m_sndCmdType = RK_Cmd.cmd_non;
                    }
                    else if (CommType.TcpIp == m_Comm.CommuType)
                    {
                        // 通信先が戻り値を設定してこないＯＳなら、強制的に通信状態にする
                        if (m_Result == (byte)StControlCode.NAK)
                        {
                            m_State = ProcState.enumOnLine;
                            m_sndCmdType = RK_Cmd.cmd_non;
                            m_strSndCmd = string.Empty;
                        }
                    }
                }
                //■ ENコマンド ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_ENR]))
                {
                    // Result codes 12, NAK and 48 count as enabled: the form goes online, m_enOK
                    // stops further EN sends and GO becomes clickable. Any other code sets
                    // enumENStop, whose tick disables GO.
                    if (m_Result == 12 || m_Result == (byte)StControlCode.NAK || m_Result == 48)
                    {
                        m_State = ProcState.enumOnLine;
                        m_sndCmdType = RK_Cmd.cmd_non;

                        m_enOK = true;
                        EnableGo(true);
                    }
                    else
                    {
                        m_State = ProcState.enumENStop;
                    }
                }
                //■ 状態(0：通常モード、1：FW更新モード) ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_W0R]))
                {
                    if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                    }
                    else
                    {
                        // The result byte is an ASCII digit, so subtracting 0x30 ('0') gives 0 for
                        // normal mode and 1 for update mode; for example '1' (0x31) gives
                        // mode_FwUpdate. Either value sets enumTransferPreparing, which
                        // ActBeforeTransfer_FwUpdateData waits for, and any other digit is an
                        // error. This branch never sets the response flag, so only state-based
                        // waits see it.
                        int mode_tmp = m_Result - 0x30;

                        switch (mode_tmp)
                        {
                            case (int)Mode_Type.mode_Normal:
                            case (int)Mode_Type.mode_FwUpdate:
                                m_NowModeType = (Mode_Type)mode_tmp;
                                m_State = ProcState.enumTransferPreparing;
                                break;
                            default:
                                m_State = ProcState.enumError;
                                break;
                        }
                    }
                }

                //■ FWアップデータ状態確認コマンド ■
                //■ FWアップデータ状態変更コマンド ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_W8R]) || recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_W8W]))
                {
                    if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                    }
                    else
                    {
                        int mode_tmp = m_Result - 0x30;

                        switch (mode_tmp)
                        {
                            case (int)Mode_Type.mode_Normal:
                            case (int)Mode_Type.mode_FwUpdate:
                                m_NowModeType = (Mode_Type)mode_tmp;
                                m_State = ProcState.enumTransferPreparing;
                                break;
                            default:
                                m_State = ProcState.enumError;
                                break;
                        }
                        // Unlike W0R, W8 replies also set the response flag, because the Sub path
                        // also waits on them with WaitRespons. A NAK skips this, so such a wait
                        // ends in a timeout.
                        m_IsRevRes_FwUpdateCmd = true;
                    }
                }

                //■ FWアップデートコンタクト要求ｺﾏﾝﾄﾞ ■
                //■ FWアップデータ動作状態遷移要求ｺﾏﾝﾄﾞ ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_91S]) || recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_93S]))
                {
                    // Contact replies (91S, 93S) move to enumTransfering, the state
                    // ActBeforeTransfer_FwUpdateData waits for before any data is sent.
                    if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                    }
                    else
                    {
                        m_State = ProcState.enumTransfering;
                    }
                }
                //■ Update後のプログラム更新ステータス確認コマンド ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_92R]))
                {
                    // The configured address found in the reply tells where the updater runs.
                    // BREAK_ADDRESS sets m_UpdaterA true and BREAK_ADDRESS_A sets it false; they
                    // are tested in that order, so the first match wins. enumTransfering is what
                    // allows btnGO_Click to write the other region.
                    if (recvData.Contains(m_INI["MAIN", "BREAK_ADDRESS"]))
                    {
                        m_State = ProcState.enumTransfering;
                        m_UpdaterA = true;
                    }
                    else if (recvData.Contains(m_INI["MAIN", "BREAK_ADDRESS_A"]))
                    {
                        m_State = ProcState.enumTransfering;
                        m_UpdaterA = false;
                    }
                    else
                    {
                        m_State = ProcState.enumError;
                    }
                    m_IsRevRes_FwUpdateCmd = true;
                }
                //■ CPU2 Hot Run 変更コマンド ■
                else if (recvData.Contains(RK_Comm_List[(int)RK_Cmd.cmd_WSW]))
                {
                    // A NAK gives enumError. The flag is set after either outcome, so a waiting
                    // caller returns at once instead of timing out.
                    if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                    }
                    else
                    {
                        m_State = ProcState.enumTransfering;
                    }
                    m_IsRevRes_FwUpdateCmd = true;
                }
                //■ その他のコマンド応答 ■
                else
                {
                    // All other replies, including WU, 90S, 92S, 92W, 92E, 92G, 94 and RO, count
                    // as answered only when the result is not NAK. A NAK sets enumError but leaves
                    // the flag clear, so WaitRespons ends with its timeout exception.
                    if (m_Result == (byte)StControlCode.NAK)
                    {
                        m_State = ProcState.enumError;
                    }
                    else
                    {
                        m_IsRevRes_FwUpdateCmd = true;
                    }
                }
                #endregion
            }
            // Cleared after every complete frame, matched or not, so the next frame starts from an
            // empty buffer.
            m_RcvBuffer.Clear();
        }


        private void EnableGo(bool state)
        {
            // When called from a thread other than the form's, Invoke reruns the method on the UI
            // thread, so the button is changed only there. The comparison avoids needless property
            // writes.
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableGoCallback(EnableGo), new object[] { state });
            }
            else
            {
                if (btnGO.Enabled != state)
                {
                    btnGO.Enabled = state;
                }
            }
        }

        /// <summary>
        /// Same pattern as EnableGo, for the port selector.
        /// </summary>
        private void EnablePort(bool state)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EnablePortCallback(EnablePort), new object[] { state });
            }
            else
            {
                if (cbxPort.Enabled != state)
                {
                    cbxPort.Enabled = state;
                }
            }
        }

        /// <summary>
        /// Same pattern as EnableGo, for the Open button.
        /// </summary>
        private void EnableOpen(bool state)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableOpenCallback(EnableOpen), new object[] { state });
            }
            else
            {
                if (btnOpen.Enabled != state)
                {
                    btnOpen.Enabled = state;
                }
            }
        }

        /// <summary>
        /// Same pattern as EnableGo, for the Close button.
        /// </summary>
        private void EnableClose(bool state)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableCloseCallback(EnableClose), new object[] { state });
            }
            else
            {
                if (btnClose.Enabled != state)
                {
                    btnClose.Enabled = state;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every second (Interval 1000) while a port is open and drives connection setup
            // from m_State. The transfer states only update the status text, because the transfer
            // itself runs inside btnGO_Click.
            switch (m_State)
            {
                //SIOとPCアプリ疎通確認(回線の確立)
                case ProcState.enumWait:
                    this.tsslState.Text = " Ready...";


                    // For IrDA, the form connects to the first discovered device, and the state
                    // moves on only when a device is found. For other ports the state goes
                    // straight to enumConnectIng, and Comm_OnConnect later sets enumConnect.
                    if (m_Comm.PortName == "IrDA")
                    {
                        RkIrDAComm objIrDAComm = new RkIrDAComm(TRANSFER_DATA_MAX);
                        List<IrDAComm.IrDADeviceInfo> existsIrDADevices = objIrDAComm.GetForDeviceList(null);

                        if (existsIrDADevices.Count != 0)
                        {
                            m_State = ProcState.enumConnectIng;
                            m_Comm.Connect(existsIrDADevices[0].DeviceAddress);
                        }
                    }
                    else
                    {
                        m_State = ProcState.enumConnectIng;
                    }

                    //GOボタン非活性
                    EnableGo(false);
                    // On each of these ticks the comm method is rewritten in the INI and the port
                    // list is checked again; a changed list closes the connection.
                    updateEnabledPort();
                    checkCOM(sender, e);
                    break;

                case ProcState.enumConnectIng:
                    this.tsslState.Text = " Connecting...";
                    // Clearing m_enOK makes EN go out again once the connection comes online.
                    m_enOK = false;

                    EnableGo(false);
                    updateEnabledPort();
                    checkCOM(sender, e);
                    break;

                //SIOとPCアプリ疎通確認(回線の確立)
                //ポートのオープン後は自動で通信行うのでこのステートになる。
                //回線確立後にSIOに対して「RC」コマンドを送る
                case ProcState.enumConnect:
                    // RC is sent on every tick until a reply with the model name sets enumOnLine.
                    this.tsslState.Text = " Connect...";

                    // RC応答
                    SndRkComm(RK_Cmd.cmd_RCR, string.Empty);

                    EnableGo(false);
                    updateEnabledPort();
                    checkCOM(sender, e);
                    break;

                //SIOからの「RC」コマンドの応答処理
                // 受信電文から本体回線確立を行う
                case ProcState.enumOnLine:
                    updateEnabledPort();
                    // Keep-alive: with no command outstanding, another RC is sent and the miss
                    // counter is reset. Otherwise each tick counts one miss, and on the third one
                    // in a row (3 > TIME_OUT_RCR_CNT of 2) the state falls back to enumConnect.
                    if (m_sndCmdType == RK_Cmd.cmd_non)
                    {
                        SndRkComm(RK_Cmd.cmd_RCR, string.Empty);
                        m_TimeOutCnt_RCR = 0;
                    }
                    else
                    {
                        if (TIME_OUT_RCR_CNT < ++m_TimeOutCnt_RCR)
                        {
                            m_State = ProcState.enumConnect;
                        }
                    }

                    lblWriteAddr.Text = "";
                    tsslState.Text = " ON Line...";
                    // EN is sent on each tick until its reply sets m_enOK. With /NOEN (m_en false)
                    // the form counts as enabled at once, and GO is enabled.
                    if (m_en && !m_enOK)
                    {
                        SndRkComm(RK_Cmd.cmd_ENR, string.Empty);
                    }
                    else
                    {
                        m_enOK = true;

                        EnableGo(true);
                        checkCOM(sender, e);
                    }
                    break;

                case ProcState.enumTransferContact:
                    tsslState.Text = " Transfer Contact.";
                    break;

                case ProcState.enumTransferPreparing:
                    tsslState.Text = " Transfer Preparing.";
                    break;

                case ProcState.enumTransferReady:
                    tsslState.Text = " Transfer Ready.";
                    break;

                case ProcState.enumTransfering:
                    tsslState.Text = " Transfer...";
                    break;

                case ProcState.enumTargetFail:
                    tsslState.Text = " Target Fail !!!";
                    break;

                // enumError keeps checking the port list; the other failure states only show text.
                case ProcState.enumError:
                    tsslState.Text = " Communication Error !!!";
                    checkCOM(sender, e);
                    break;

                case ProcState.enumErrorUpdaterAddress:
                    tsslState.Text = " Updater Address Error !!!";
                    break;

                // Rewriting is refused here, so GO stays disabled until the port is closed and
                // reopened.
                case ProcState.enumENStop:
                    tsslState.Text = " Rewriting prohibited !!!";
                    //GOボタンを無効
                    EnableGo(false);
                    checkCOM(sender, e);
                    break;
            };
        }

        private void gbxSFile_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Busy-waits for the given number of seconds and keeps pumping window messages, so the
        /// form stays responsive during the wait.
        /// </summary>
        private void WaitForSpecifiedTime(double value)
        {
            DateTime timeout = System.DateTime.Now.AddSeconds(value);

            while (timeout >= System.DateTime.Now)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// An online connection drops back to enumWait, so timer1_Tick reconnects; any other state
        /// is left unchanged.
        /// </summary>
        public void DisconnectTimerCallBack()
        {
            switch (m_State)
            {
                case ProcState.enumOnLine:
                    m_State = ProcState.enumWait;
                    break;
            }
        }
        /// <summary>
        /// Closes the comm object before releasing it, then clears the receive buffer, releases the
        /// S-Record library and zeroes the command buffer.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            //配信用インスタンス削除
            if (m_Comm != null)
            {
                m_Comm.Close();
                m_Comm = null;
            }

            //RcvBuffer用インスタンス削除
            if (m_RcvBuffer != null)
            {
                m_RcvBuffer.Clear();
                m_RcvBuffer = null;
            }

            //S-Record配置用インスタンス削除
            if (rom != null)
            {
                rom = null;
            }

            Array.Clear(m_cmdArray, 0, m_cmdArray.Length);
        }
        #endregion

        #region chkBoxイベント
        /// <summary>
        /// Runs whenever rdoMain's Checked changes, in either direction. It reloads the S-Record
        /// path for the section now selected and resizes the send buffer to 9 + 10 + 4 + block
        /// size, for example 151 for 128 bytes. All four area boxes end up checked and enabled.
        /// </summary>
        private void rdoMain_CheckedChanged(object sender, EventArgs e)
        {

            tbxSFile.Text = getMotFileFullPath();
            setMotFileFullPath(tbxSFile.Text);

            int transSize;

            //引数区分により転送データサイズ設定
            transSize = getTransferDataSize();

            TRANSFER_DATA_MAX = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + CMD_FOOTER_SIZE + transSize;
            m_cmdArray = new byte[TRANSFER_DATA_MAX];

            chkMain.Checked = true;
            chkMain.Enabled = true;

            chkUpdateOther.Checked = true;
            chkUpdateOther.Enabled = true;

            chkUpdateCurr.Checked = true;
            chkUpdateCurr.Enabled = true;

            chkBoot.Checked = true;
            chkBoot.Enabled = true;

        }

        private void rdoSub_CheckedChanged(object sender, EventArgs e)
        {

            tbxSFile.Text = getMotFileFullPath();
            setMotFileFullPath(tbxSFile.Text);

            int transSize;

            //引数区分により転送データサイズ設定
            transSize = getTransferDataSize();

            // Sub data goes out as two hex characters per byte, hence the doubled size: 9 + 10 + 4
            // + 2×128 = 279 for a block size of 128.
            TRANSFER_DATA_MAX = TRANSFER_DATA_PARAM_SIZE + PC_DATA_POS + CMD_FOOTER_SIZE + transSize * 2;
            m_cmdArray = new byte[TRANSFER_DATA_MAX];

            // The area options are cleared and locked for Sub; btnGO_Click does not read them on
            // the Sub path.
            chkMain.Checked = false;
            chkMain.Enabled = false;

            chkBoot.Checked = false;
            chkBoot.Enabled = false;

            chkUpdateOther.Checked = false;
            chkUpdateOther.Enabled = false;


            chkUpdateCurr.Checked = false;
            chkUpdateCurr.Enabled = false;
        }
        #endregion
    }
}
