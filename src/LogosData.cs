using System.Data;
using System.Drawing;
using System.IO;

using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// The company logo: a name and the bytes of the image file (BMP or PNG), stored in table "d".
    /// TheImage is made from those bytes.
    /// </summary>
    public sealed class LogosData : InterfaceData
    {
        int m_ID;
        string m_Name = "";
        byte[] m_ImageData;
        Image m_Image;

        public LogosData()
        {
            // -1 marks a logo that has not been stored yet.
            m_ID = -1;
        }

        /// <summary>
        /// Reads the file and makes the image at once, so a missing file or one that is no image
        /// throws here (SaveLogo turns that into false).
        /// </summary>
        public LogosData(string FileName)
        {
            m_ID = -1;
            m_ImageData = File.ReadAllBytes(FileName);
            m_Image = ImageFromBytes(m_ImageData);
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Null when no image bytes are held.
        /// </summary>
        public Image TheImage
        {
            get { return m_Image; }
        }

        static Image ImageFromBytes(byte[] Data)
        {
            // The stream stays open for the image's lifetime, as GDI+ requires.
            return Image.FromStream(new MemoryStream(Data));
        }

        #region InterfaceData Members

        public bool GetFromRow(DataRow Row)
        {
            m_ID = DataGetterSetters.GetInt32("ID", Row);
            m_Name = DataGetterSetters.GetString("Name", Row, "");
            m_ImageData = Row["ImageData"] as byte[];
            m_Image = null;
            if (m_ImageData != null && m_ImageData.Length > 0)
            {
                m_Image = ImageFromBytes(m_ImageData);
            }
            return true;
        }

        public bool AddToRow(DataRow Row)
        {
            Row["Name"] = m_Name;
            Row["ImageData"] = (object)m_ImageData ?? System.DBNull.Value;
            return true;
        }

        public void SetID(int TheID)
        {
            m_ID = TheID;
        }

        public int GetID()
        {
            return m_ID;
        }

        #endregion
    }
}
