using System;
using System.Runtime.InteropServices;  // Import entry "DllImport"
using System.Text;  // Import class "StringBuilder"

namespace Syvelia.Utility
{
    /// <summary>
    /// Holds one native webcom handle per instance and forwards each operation to UniSupport.dll
    /// through it.
    /// </summary>
    public class WebCom
    {
        // Default value of operation timeout (3500 milli seconds)
        public const int DEFAULT_TIMEOUT = 3500;

        // Create webcom handle
        [DllImport("UniSupport.dll")]
        public static extern IntPtr uniCreateWebcom(string strHost, int timeout);

        // Destroy webcom handle
        [DllImport("UniSupport.dll")]
        public static extern void uniDestroyWebcom(IntPtr hWebcom);

        // Get last error from webcom
        [DllImport("UniSupport.dll")]
        public static extern int uniWebcomGetLastError(IntPtr hWebcom, StringBuilder strOut, int size);

        // Set the time-out interval for webcom operation
        [DllImport("UniSupport.dll")]
        public static extern void uniWebcomSetTimeOut(IntPtr hWebcom, int timeout);

        // Login to the cloud service
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomLoginAdcomCloud(IntPtr hWebcom, string strAccount, string strPassword);

        // Logout from the cloud service for account identify
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomLogoutAdcomCloud(IntPtr hWebcom, string strAccount, string strPassword);

        // Delay a while for webcom frequency working
        [DllImport("UniSupport.dll")]
        public static extern void uniWebcomSetWaitTime(IntPtr hWebcom, double waittime);

        // Set user account and password
        [DllImport("UniSupport.dll")]
        public static extern void uniWebcomSetUserAccount(IntPtr hWebcom, string strAccount, string strPassword);

        // Cancel connection with webcom
        [DllImport("UniSupport.dll")]
        public static extern void uniWebcomCancelTransact(IntPtr hWebcom);

        /// <summary>
        /// Request authorize file from webcom
        /// <param name="appId">Application ID</param>
        /// <param name="strProductCode">Product Code of secure device or authorize code</param>
        /// <param name="strVerifyCode">Verify Code of secure device</param>
        /// <param name="strMachineCode">Machine code</param>
        /// <param name="strDiskCode">Disk Serial Number</param>
        /// <param name="strCameraCode">Camera Code</param>
        /// <param name="strMotionCode">Motion Code</param>
        /// <param name="strDestFile">Output file path with file name </param>
        /// </summary>
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomRequestAuthorizeFileAdv(IntPtr hWebcom, int appId, string strProductCode, string strVerifyCode,
                                        string strMachineCode, string strDiskCode, string strCameraCode, string strMotionCode,
                                        string strDestFile);

        /// <summary>
        /// Request authorize dongle file from webcom with account and pin code
        /// <param name="accId">Account ID</param>
        /// <param name="pin">Pin code</param>
        /// <param name="strDestFile">Output file path with file name </param>
        /// </summary>
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomRequestAuthorizeFileGene(IntPtr hWebcom, int accId, int pin, string strDestFile);

        /// <summary>
        /// Request authorize trial dongle file from webcom with customer id and pin code
        /// <param name="customId">Customer ID</param>
        /// <param name="trialDays">Trial days</param>
        /// <param name="strDestFile">Output file path with file name </param>
        /// </summary>
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomRequestAuthorizeFileTrial(IntPtr hWebcom, int customId, int trialDays, string strDestFile);

        /// <summary>
        /// Get the latest version of a application
        /// <param name="appId">Application ID</param>
        /// <param name="strLicenceCode">Encrypted licence code</param>
        /// <param name="pMain">Point to main part digital version</param>
        /// <param name="pSub">Point to sub part digital version</param>
        /// <param name="pMini">Point to mini part digital version</param>
        /// </summary>
        [DllImport("UniSupport.dll")]
        public static extern bool uniWebcomGetLatestVersion(IntPtr hWebcom, int appId, string strLicenceCode, ref int pMain, ref int pSub, ref int pMini);

        /// <summary>
        /// IntPtr.Zero means no native handle is held. Every wrapper below checks this first.
        /// </summary>
        private IntPtr m_hWebcom = IntPtr.Zero;

        public WebCom()
        {
            // The result of Create is ignored here. If it fails the handle stays zero, all calls
            // return false, null or do nothing, and Create can be called again to retry.
            Create();
        }

        /// <summary>
        /// Releases the native handle if Destroy was never called.
        /// </summary>
        ~WebCom()
        {
            Destroy();
        }

        public bool Create()
        {
            // Returns true without creating a second handle while one is held. After Destroy a new
            // handle can be created.
            if (m_hWebcom != IntPtr.Zero)
                return true;

            // Passes no host string and DEFAULT_TIMEOUT. SetTimeOut can change the timeout later.
            m_hWebcom = uniCreateWebcom(null, DEFAULT_TIMEOUT);
            return (m_hWebcom != IntPtr.Zero);
        }

        public void Destroy()
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                uniDestroyWebcom(m_hWebcom);
                // Zeroing the field makes a second Destroy, including the one from the finalizer,
                // do nothing, and makes every other method a no-op or return false.
                m_hWebcom = IntPtr.Zero;
            }
        }

        public string GetLastError()
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                // The first call passes no buffer and only returns the length; the second call
                // fills a buffer of that capacity.
                int size = uniWebcomGetLastError(m_hWebcom, null, 0);
                if (size > 0)
                {
                    StringBuilder strOut = new StringBuilder(size);
                    uniWebcomGetLastError(m_hWebcom, strOut, size);
                    return strOut.ToString();
                }
            }
            // Returns null, not an empty string, when there is no handle or the reported length is
            // zero or less, so callers must check for null.
            return null;
        }

        public void SetTimeOut(int timeout)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                uniWebcomSetTimeOut(m_hWebcom, timeout);
            }
        }

        /// <summary>
        /// A false result can mean either that no handle is held or that the native call failed.
        /// GetLastError can only give details in the second case.
        /// </summary>
        public bool LoginAdcomCloud(string strAccount, string strPassword)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                return uniWebcomLoginAdcomCloud(m_hWebcom, strAccount, strPassword);
            }
            return false;
        }

        public bool LogoutAdcomCloud(string strAccount)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                // Only the account is sent; the password argument is always null here.
                return uniWebcomLogoutAdcomCloud(m_hWebcom, strAccount, null);
            }
            return false;
        }

        /// <summary>
        /// The wait time is a double, unlike the integer millisecond timeout. Both are silently
        /// ignored when no handle is held.
        /// </summary>
        public void SetWaitTime(double waittime)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                uniWebcomSetWaitTime(m_hWebcom, waittime);
            }
        }

        public void SetUserAccount(string strAccount, string strPassword)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                uniWebcomSetUserAccount(m_hWebcom, strAccount, strPassword);
            }
        }

        public void CancelTransact()
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                uniWebcomCancelTransact(m_hWebcom);
            }
        }

        /// <summary>
        /// Forwards all codes and the destination path unchanged. The authorize file is written by
        /// the native call to strDestFile.
        /// </summary>
        public bool RequestAuthorizeFileAdv(int appId, string strProductCode, string strVerifyCode,
                                        string strMachineCode, string strDiskCode, string strCameraCode, string strMotionCode,
                                        string strDestFile)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                return uniWebcomRequestAuthorizeFileAdv(m_hWebcom, appId, strProductCode, strVerifyCode,
                                                    strMachineCode, strDiskCode, strCameraCode, strMotionCode,
                                                    strDestFile);
            }
            return false;
        }

        public bool RequestAuthorizeFileGene(int accId, int pin, string strDestFile)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                return uniWebcomRequestAuthorizeFileGene(m_hWebcom, accId, pin, strDestFile);
            }
            return false;
        }

        public bool RequestAuthorizeFileTrial(int customId, int trialDays, string strDestFile)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                return uniWebcomRequestAuthorizeFileTrial(m_hWebcom, customId, trialDays, strDestFile);
            }
            return false;
        }

        public bool GetLatestVersion(int appId, string strLicenceCode, ref int pMain, ref int pSub, ref int pMini)
        {
            if (m_hWebcom != IntPtr.Zero)
            {
                // With no handle, pMain, pSub and pMini keep whatever values the caller passed in.
                return uniWebcomGetLatestVersion(m_hWebcom, appId, strLicenceCode, ref pMain, ref pSub, ref pMini);
            }
            return false;
        }
    }
}
