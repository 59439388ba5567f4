using System;
using CyvoLix;

namespace CyvoLix
{
    /// <summary>
    /// String fields start as empty strings, so they can be read before any fetch without null
    /// checks. attaches starts as null, not an empty array.
    /// </summary>
    public class MAIL_RCV_REC
    {
        // Subject, Sender, Destination . get from fixed fields of each message
        public string Subject = "", sender = "", receiver = "", sDate = "";

        // Body of email is just a string
        public string mailBody = "";

        // The location of the file temporarily saved for the email
        public string mailFile = "", header = "";

        // Due to header is in other format, we just saves the ORIGINAL DATE, and the we can DISPLAY in our format
        public System.DateTime date;

        // This are the marks used to indicates 1. whether the header is OK, 2. whether full email is ok 3. delete/not found marks
        public bool bHeaderOK = false, bMessageOK = false, bMessageDeleted = false;

        // Attachment file-names , and error messages
        public string[] attaches = null;
        public string sError = "";

        public MAIL_RCV_REC()
        {
        }

        public override string ToString()
        {
            // Windows Forms list controls display an item by calling ToString, so a record added
            // to one shows its subject. An empty Subject gives a blank entry.
            return Subject;
        }
    }
}
