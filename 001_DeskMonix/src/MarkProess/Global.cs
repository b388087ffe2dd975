/*
 * Holds process-wide settings and helpers as static members: version numbers, custom
 * window-message IDs, Modbus function codes, module IDs and display names, file extensions, dialog
 * filters and default sizes. Its methods handle small UI chores: picking a save path for XML,
 * clipping a panel to a rounded rectangle, showing a message box in Chinese or English, filling a
 * DataGridView from a FileXml, and converting IO level and edge-trigger labels to and from
 * integers. Many fields are public static but not const, so any code may change them and every
 * later reader sees the new value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using LabStocks;
using System.Drawing.Imaging;

namespace MarkProess
{    
    class Global
    {
        public static string strAppPath;
        public static string strDefaultName = "unnamed";
        public static int MAX_SOFT_MEM_LEN = 16384;
        public static int licenceType = 0;

        public const string UIRES_PATH = "uires";

        public static int VERSION_MAIN = 1;
        public static int VERSION_SUB = 2;
        public static int VERSION_MINI = 50801;

        /* ----------Windows Message Definitions Start------------------- */
        public const int WM_USER_MSG = 0x0400; //WM_USER

        /// <summary>
        /// Sits above WM_USER, inside the range Windows leaves for private window messages.
        /// </summary>
        public const int WM_USER_BASE = 0x1400;
        

        public const int WM_ACT_STOP = 0x0916;
        public const int WM_SIGHT_REFRESH = 0x1917;
        
        public const int WM_TRIGGER_OCCUR = 0x0919;
        public const int WM_ERROR_OCCUR = 0x191A;
        public const int WM_RAW_DATA_RECEIVED = 0x191B;
        public const int WM_MBRTUTCP_DATA_RECEIVED = 0x191C;

        /* ----------Windows Message Definitions Ended------------------- */

        /***********************Modbus Command Code definition************************/
        public static int MB_CMD_RCS = 1; /* Read Coil Status(Output) */
        /// <summary>
        /// Codes 1 to 6, 15 and 16 are the standard Modbus function codes. IsWriteCommand and
        /// GetModbusCommandText both compare against these fields, so changing one value changes
        /// both methods.
        /// </summary>
        public static int MB_CMD_RIS = 2; /* Read Input Status */
        public static int MB_CMD_RHR = 3; /* Read Holding Register(Output) */
        public static int MB_CMD_RIR = 4; /* Read Input Registers */
        public static int MB_CMD_FSC = 5; /* Force Single Coil */
        public static int MB_CMD_PSR = 6; /* Preset Single Register */
        public static int MB_CMD_FMC = 15; /* Force Multiple Coils */
        public static int MB_CMD_PMR = 16; /* Preset Multiple Registers */
        /************************Modules ID Definitions Start***************************/
        public static bool m_bRunning = false;
        public static bool m_bSingleRun = true; /* run once only */

        public const int MP_ID_MODBUS_TCP_RTU_SLAVE = 1;
        public const int MP_ID_SIGHT_SCANNING = 2;
        public const int MP_ID_MQTT_SERVER = 3;
        public const int MP_ID_SOAP_SERVER = 4;
        public const int MP_ID_CAMERA_GUIDED_MOVEMENT = 5;
        public const int MP_ID_CAMERA_VIEW = 6;
        public const int MP_ID_MOTION_CONFIGURE = 7;
        public const int MP_ID_FREE_PROTOCOL_SLAVE = 8;
        public const int MP_ID_VISUAL_INSPECT_SLAVE = 9;
        public const int MP_ID_LOCATE_MODEL_3D = 10;

        public static string MP_MODBUS_TCP_RTU_SLAVE = "Modbus TCP(RTU) Slave";
        public static string MP_SIGHT_SCANNING = "Sight Scanning";
        public static string MP_MQTT_SERVER = "MQTT Server";
        public static string MP_SOAP_SERVER = "Soap Server";
        public static string MP_CAMERA_GUIDED_MOVEMENT = "Camera Guided Movement";
        public static string MP_CAMERA_VIEW = "Camera View";
        public static string MP_MOTION_CONFIGURE = "Motion Configure";
        public static string MP_FREE_PROTOCOL_SLAVE = "Free Protocol Slave";
        public static string MP_VISUAL_INSPECT = "Visual Inspection";
        public static string MP_TARGET_LOCATION = "Target Location";
        public static string MP_FIND_MODDEL_3D="Find Model 3D";
        public static string MP_DIMENSION_MEASURE = "Dimension Measurement";
        public static string MP_BARCODE_READ = "Barcode Reading";
        public static string MP_DEEP_LEARNING = "Deep Learning";
        public static string MP_SMART_SURVEL = "Smart Survellence";
        public static string MP_BLOB_ANALYSIS = "Blob Analysis";
        public static string MP_GENERIC_MOTION = "Generic Motion";
        public static string MP_GANTRY_3A = "Gantry With 3 Axes";
        public static string MP_GANTRY_4A = "Gantry With 4 Axes";
        public static string MP_IO_ASSIGN = "Input Output Poins Assignment";
        public static string MP_COORDINATION_SYSTEMS = "Coordination Systems";
        public static string APP_OPTIONS = "motcfg.ini";

        /// <summary>
        /// Extensions are stored without a leading dot.
        /// </summary>
        public const string MODU_FILE_EXT = "mmod";
        public const string LAB_FILE_EXT = "mlab";
        public const string FOV_FILE_EXT = "fov";
        public const string RSM_FILE_EXT = "rsm";

        public const string DEV_DEF_PAGE_FILE_EXT = "ddp"; //device define page
        public static string DEFAULT_PAGE = "defaul_page.png";        
        
        /// <summary>
        /// Severity codes passed as the type argument of ShowLocalizedMessageBox, where they pick
        /// the caption and icon.
        /// </summary>
        public static int MSS_UNKNOWN = -1;
        public static int MSS_NORMAL = 0;
        public static int MSS_WARNING = 1;
        public static int MSS_ERROR = 2;

        /// <summary>
        /// Each filter is a list of display text and wildcard pattern pairs separated by '|', the
        /// form the Filter property of the file dialogs expects.
        /// </summary>
        public static string IMAGE_FILE_FILTER_TEXT = "Bmp File|*.bmp|Jpeg File|*.jpg|Png File|*.png|All Files|*.*";
        public static string VIDEO_FILE_FILTER_TEXT = "Avi File|*.avi|Mp4 File|*.mp4|Mov File|*.mov|All Files|*.*";
        public static string XML_FILE_FILTER_TEXT = "Xml File|*.xml";
        public static string SIGHT_ROBOT_MAPPING_FILTER_TEXT="Robot Space Mapping File|*.rsm";
        public static string FOV_CALIB_FOV_FILTER_TEXT="Field Of View File|*.fov";

        //default setting
        public static int DEFAULT_SIGHT_WIDTH = 1280;
        public static int DEFAULT_SIGHT_HEIGHT = 960;
        public static int DEFAULT_DPR = 20;
        public static int DEFAULT_MOTOR_RESO = 2500;
        public static int DEFAULT_HOME_MODE = 1;

        public const int SCENE_PULSE_MOVE = 241202;

        public static IntPtr m_hNotifyWnd = IntPtr.Zero;        
        
        /// <summary>
        /// Imports Win32 PostMessage, which queues the message for the window's thread and returns
        /// at once without waiting for it to be handled; false means the post failed.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Calls to Debug.Assert are removed in release builds, so a false b goes unnoticed there,
        /// though callers still evaluate the argument. A null message selects the overload without
        /// text.
        /// </summary>
        public static void Assert(bool b, string s = null)
        {
            if (s==null)
            {
                Debug.Assert(b);
            }
            else
            {
                Debug.Assert(b, s);
            }
        }

        public static void Sleep(int minisec)
        {
            Thread.Sleep(minisec);
        }

        /// <summary>
        /// Read codes 1 to 4 give false and write codes 5, 6, 15 and 16 give true. Any other value,
        /// such as 7, also gives false, so false does not prove the code is a known read.
        /// </summary>
        public static bool IsWriteCommand(int cmd)
        {
            if (cmd == MB_CMD_RCS || cmd == MB_CMD_RIS || cmd == MB_CMD_RHR || cmd == MB_CMD_RIR)
                return false;
            else if (cmd == MB_CMD_FSC || cmd == MB_CMD_PSR || cmd == MB_CMD_FMC || cmd == MB_CMD_PMR)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns null, not an empty string, for any code outside the eight listed, e.g. 7.
        /// </summary>
        public static string GetModbusCommandText(int cmd)
        {
            if (cmd == MB_CMD_RCS)
                return "Read Coil Status";
            else if (cmd == MB_CMD_RIS)
                return "Read Input Status";
            else if (cmd == MB_CMD_RHR)
                return "Read Holding Registers";
            else if (cmd == MB_CMD_RIR)
                return "Read Input Registers";
            else if (cmd == MB_CMD_FSC)
                return "Force Single Coil";
            else if (cmd == MB_CMD_PSR)
                return "Preset Single Register";
            else if (cmd == MB_CMD_FMC)
                return "Force Multiple Coils";
            else if (cmd == MB_CMD_PMR)
                return "Preset Multiple Registers";
            return null;
        }       

        /// <summary>
        /// The parameter strDefaultName hides the static field of the same name, so "unnamed" is
        /// not applied here, and a null or empty argument opens the dialog with no file name. The
        /// dialog starts in the user's Documents folder and shows only XML files. It returns the
        /// chosen full path, or null when the user cancels.
        /// </summary>
        public static string GetNewXmlFileName(string strTitle, string strDefaultName = null)
        {
            using (SaveFileDialog savefileDlg = new SaveFileDialog())
            {
                savefileDlg.Title = strTitle;            
                savefileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                savefileDlg.Filter = XML_FILE_FILTER_TEXT;
                if (!String.IsNullOrEmpty(strDefaultName))
                {
                    savefileDlg.FileName = strDefaultName;
                }
                if (DialogResult.OK == savefileDlg.ShowDialog())
                {
                    return savefileDlg.FileName;
                }
                else
                    return null;
            }
        }

        public static string GetDefaultDirectory()
        {
           return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Clips the panel to a rounded rectangle by setting its Region, so the panel paints and
        /// takes mouse input only inside the shape. Each corner is an arc inside a square of side
        /// 2*radius, and GraphicsPath links each added segment to the previous one. E.g. X=0, Y=0,
        /// width=100, height=50, radius=10 puts the top-right arc in the box (80, 0, 20, 20),
        /// sweeping from 270 to 360 degrees.
        /// </summary>
        public static void DrawRoundRect(Panel pan, Pen p, float X, float Y, float width, float height, float radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(X + radius, Y, X + width - (radius * 2), Y);
            gp.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);
            gp.AddLine(X + width, Y + radius, X + width, Y + height - (radius * 2));
            gp.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            gp.AddLine(X + width - (radius * 2), Y + height, X + radius, Y + height);
            gp.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            gp.AddLine(X, Y + height - (radius * 2), X, Y + radius);
            gp.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();
            // Each call sets a new Region, replacing whatever shape the panel had before.
            pan.Region = new Region(gp);
            gp.Dispose();
        }

        /// <summary>
        /// Maps the first level label to 0 and the second to 1. Any other string, null included,
        /// also gives 0, so an unknown label reads as the first level.
        /// </summary>
        public static int InputInitState(string strStateName)
        {
            switch (strStateName)
            {
                case "低电平":
                    return 0;
                case "高电平":
                    return 1;
                default:
                    return 0;   
            }
        }

        /// <summary>
        /// Inverse of InputInitState for 0 and 1. Any other integer gives an empty string, which
        /// InputInitState turns back into 0.
        /// </summary>
        public static string OutInitState(int iState)
        {
            switch (iState)
            {
                case 0:
                    return "低电平";
                case 1:
                    return "高电平";
            }
            return "";
        }
        /// <summary>
        /// The rising-only, falling-only and both-edges labels map to 1, 2 and 3; any unrecognized
        /// label gives 0.
        /// </summary>
        public static int InputTriggerType(string strStateName)
        {
            switch (strStateName)
            {
                case "仅上升沿":                    
                    return 1;
                case "仅下降沿":                    
                    return 2;
                case "上升和下降沿":                    
                    return 3;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Inverse of InputTriggerType for 1 to 3. For 0 and every other value it returns an empty
        /// string, so 0 round-trips as "" and back to 0.
        /// </summary>
        public static string OutTriggerType(int iState)
        {
            switch (iState)
            {
                case 1:
                    return "仅上升沿";
                case 2:
                    return "仅下降沿";
                case 3:
                    return "上升和下降沿";
            }
            return "";
        }

        /// <summary>
        /// Rebuilds the grid from scratch: existing rows are cleared, then each FileXml row i
        /// becomes one grid row. Each cell is filled by looking up the field named after the
        /// column's Name, not its header text. A grid with no columns still gets one empty row per
        /// file row.
        /// </summary>
        public static void ImportDataGridFromFile(FileXml fileXml, int columnOffset, DataGridView dataGrid)
        {
            dataGrid.Rows.Clear();

            int rowCount = fileXml.GetRowCount();
            for (int i = 0; i<rowCount; i++)
            {
                int RowIndex = dataGrid.Rows.Add();                
                
                for (int j = 0; j < dataGrid.ColumnCount; j++)
                {
                    string strName = dataGrid.Columns[j].Name;
                    dataGrid.Rows[RowIndex].Cells[j].Value = fileXml.GetFieldText(i, strName);
                }
            }

        }

        /// <summary>
        /// Any Chinese culture (zh-Hans, zh-CN, ...) gets the Chinese text and caption. Only
        /// MSS_ERROR, MSS_WARNING and MSS_NORMAL show a box; MSS_UNKNOWN or any other value shows
        /// nothing.
        /// </summary>
        public static void ShowLocalizedMessageBox(int type, string strChinese, string strEnglish)
        {
            // The text is picked once from the current UI culture; only the caption and icon then
            // depend on type.
            string strText;
            string strCaption = "Prompt";

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh")
            {
                strText = strChinese;
            }
            else
            {
                strText = strEnglish;
            }

            // The three checks are separate ifs, but the MSS values differ, so at most one box
            // appears. Each box is modal and blocks until OK is pressed.
            if (type == MSS_ERROR)
            {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh")
                {
                    strCaption = "错误";
                }
                else
                {
                    strCaption = "Error";
                }
                MessageBox.Show(strText, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (type == MSS_WARNING)
            {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh")
                {
                    strCaption = "警告";
                }
                else
                {
                    strCaption = "Warning";
                }
                MessageBox.Show(strText, strCaption,MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (type == MSS_NORMAL)
            {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh")
                {
                    strCaption = "提醒";
                }
                else
                {
                    strCaption = "Prompt";
                }
                MessageBox.Show(strText, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

    }
}
