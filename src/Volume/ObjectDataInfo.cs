/*
 * Holds one row of the object table as plain get/set properties over private fields, with no
 * checks or derived values. ObjectDataProvider fills it through Parser.ParseFromDataRow, which
 * copies each column whose name matches a property, and reads its properties back when inserting a
 * new row.
 */
using System;

namespace Informant.Viewer.Volume
{
    public class ObjectDataInfo
    {
        /// <summary>
        /// Each int field stays 0 when its column is missing or null on read.
        /// </summary>
        private int m_ID;
        private string m_Name;
        private string m_Serial;
        private int m_ObjectTypeID;
        private int m_FileTypeID;
        private int m_SeqNO;
        private int m_CategoryID;
        private int m_Cat1ID;
        private int m_Cat2ID;
        private int m_Cat3ID;
        private int m_ObjectStatusID;
        private byte[] m_Data;
        private byte[] m_Inc;
        private DateTime m_LastModifyDate;
        private DateTime m_CreateDate;
        private int m_UserID;

        public ObjectDataInfo()
        { }

        /// <summary>
        /// Set from the id column on read; InsertObject does not copy ID or SeqNO into the new row.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public string Serial
        {
            get { return m_Serial; }
            set { m_Serial = value; }
        }
        public int ObjectTypeID
        {
            get { return m_ObjectTypeID; }
            set { m_ObjectTypeID = value; }
        }
        public int FileTypeID
        {
            get { return m_FileTypeID; }
            set { m_FileTypeID = value; }
        }
        public int SeqNO
        {
            get { return m_SeqNO; }
            set { m_SeqNO = value; }
        }
        public int CategoryID
        {
            get { return m_CategoryID; }
            set { m_CategoryID = value; }
        }
        public int Cat1ID
        {
            get { return m_Cat1ID; }
            set { m_Cat1ID = value; }
        }
        public int Cat2ID
        {
            get { return m_Cat2ID; }
            set { m_Cat2ID = value; }
        }
        public int Cat3ID
        {
            get { return m_Cat3ID; }
            set { m_Cat3ID = value; }
        }
        public int ObjectStatusID
        {
            get { return m_ObjectStatusID; }
            set { m_ObjectStatusID = value; }
        }
        /// <summary>
        /// The setter stores the array reference itself, so later changes to the caller's array
        /// show through Data and Inc.
        /// </summary>
        public byte[] Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }
        public byte[] Inc
        {
            get { return m_Inc; }
            set { m_Inc = value; }
        }
        /// <summary>
        /// Left at DateTime.MinValue when the column is null; InsertObject ignores both dates and
        /// stamps the current local time.
        /// </summary>
        public DateTime LastModifyDate
        {
            get { return m_LastModifyDate; }
            set { m_LastModifyDate = value; }
        }
        public DateTime CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }
        /// <summary>
        /// InsertObject takes the user from its own parameter, not from this property.
        /// </summary>
        public int UserID
        {
            get { return m_UserID; }
            set { m_UserID = value; }
        }
    }
}
