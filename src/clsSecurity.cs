/*
 * Looks for a hardware key through native calls and checks that the key's first data block holds
 * an expected marker; a calendar-window check and a serial check sit beside it. CheckSecurity
 * calls find, open and read in that order, and the read runs only after open returns 0. A failed
 * step returns false, and some failures also ask the Windows Forms application to exit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;   
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


/// <summary>
/// Summary description for clsSecurity
/// </summary>
/// 
public class clsSecurity
{

    /// <summary>
    /// Loaded from a fixed path on drive C:; a missing library makes the call throw, which
    /// CheckSecurity catches and returns as false.
    /// </summary>
    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern int RY2_Find();

    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern int RY2_Open(int mode, int uid, ref int hid);

    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern void RY2_Close(int handle);

    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern int RY2_GenUID(int handle, ref int uid, string seed, int isProtect);

    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern int RY2_Read(int handle, int block_index, string buffer512);

    [DllImport(@"C:\Lib\Rockey2.dll")]
    private static extern int RY2_Write(int handle, int block_index, string buffer512);

    public static bool CheckSecurity()
    {
        try
        {
            string szInfo;

            int r = 0;
            int hid = 0;         // Handle Identify
            int uid = 0;
            // Each buffer is 512 copies of the character '0' (0x30), the size of one block.
            char cnullbuffer = (char)0x30;
            string strnullbuffer = new string(cnullbuffer, 512);
            // Find the Rockey2 hardware key.
            r = RY2_Find();
            if (r <= 0)
            {
                return false;
            }

            // Open the Rockey2
            r = RY2_Open(1, 0x42305899, ref uid);
            if (r != 0)
            {
                System.Windows.Forms.Application.Exit();
                return false;
            }

            // Get the handle identify of the Rockey2
            hid = r;
            szInfo = "Rockey2 :" + uid;

            string strReadBuffer = new string(cnullbuffer, 512);
            r = RY2_Read(hid, 0, strReadBuffer);

            // After the read, the text "ET Web" must appear in the buffer, or the check fails.
            szInfo = "Read Data:" + strReadBuffer.ToString();
            if (szInfo.IndexOf("ET Web") < 0)
            {
                System.Windows.Forms.Application.Exit();
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true only in February, March or April of one fixed year, and false at all other
    /// times.
    /// </summary>
    public static bool checkValidity()
    {
        if (DateTime.Now.Month == 2 || DateTime.Now.Month == 3 || DateTime.Now.Month == 4)
        {
            if (DateTime.Now.Year == 2016)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }



    /// <summary>
    /// Always returns false.
    /// </summary>
    public static bool GetSerailNumber()
    {
        return false;
    }
}
