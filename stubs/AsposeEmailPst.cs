// Stand-in for Aspose.Email (paid, not served), namespace Aspose.Email.Storage.Pst. No PST package is
// served, so PersonalStorage is a plain store kept in a zip file at the given path: one directory entry per
// folder ("Inbox/Sub/"), one entry per item ("Inbox/Sub/00001.eml" for a message, ".msg" for a contact),
// and ".store" with the display name and the predefined folders. A created store is written as items are
// added and closed by Dispose; FromFile reads one back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Ansi, Unicode }
    /// <summary>
    /// Only two of the library's folder kinds are defined here; it has many more, such as the sent
    /// items, deleted items and contacts folders.
    /// </summary>
    public enum StandardIpmFolder { Inbox, Finder }

    public class StoreInfo
    {
        public string DisplayName { get; private set; } = "";
        public void ChangeDisplayName(string strName) { DisplayName = strName ?? ""; }
    }

    public class PersonalStorage : IDisposable
    {
        private ZipArchive oZip;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> dictPredefined = new Dictionary<StandardIpmFolder, FolderInfo>();
        internal int iItemCount;

        public StoreInfo Store { get; } = new StoreInfo();
        public FolderInfo RootFolder { get; private set; }

        private PersonalStorage(string strPath, ZipArchiveMode eMode)
        {
            oZip = new ZipArchive(new FileStream(strPath, eMode == ZipArchiveMode.Create ? FileMode.Create : FileMode.Open), eMode);
            RootFolder = new FolderInfo(this, "", "");
        }

        /// <summary>
        /// eVersion is ignored, so the same zip store is made for either value, where the library
        /// writes an ANSI or a Unicode PST file as asked.
        /// </summary>
        public static PersonalStorage Create(string strPath, FileFormatVersion eVersion) => new PersonalStorage(strPath, ZipArchiveMode.Create);

        public static PersonalStorage FromFile(string strPath)
        {
            PersonalStorage oStorage = new PersonalStorage(strPath, ZipArchiveMode.Read);
            string[] lstStore = { "" };
            foreach (ZipArchiveEntry oEntry in oStorage.oZip.Entries)
            {
                if (oEntry.FullName == ".store")
                {
                    using (StreamReader sr = new StreamReader(oEntry.Open(), Encoding.UTF8))
                        lstStore = sr.ReadToEnd().Split('\n');
                    continue;
                }
                string[] lstParts = oEntry.FullName.Split('/');
                FolderInfo oFolder = oStorage.RootFolder;
                for (int i = 0; i < lstParts.Length - 1; i++)
                    oFolder = oFolder.GetSubFolder(Uri.UnescapeDataString(lstParts[i]), false) ?? oFolder.NewSubFolder(Uri.UnescapeDataString(lstParts[i]));
                if (lstParts[lstParts.Length - 1].Length > 0)
                    oFolder.lstItems.Add(oEntry.FullName);
            }
            oStorage.Store.ChangeDisplayName(lstStore[0]);
            foreach (string strLine in lstStore.Skip(1).Where(s => s.Contains('\t')))
            {
                FolderInfo oFolder = oStorage.FindFolder(oStorage.RootFolder, strLine.Substring(strLine.IndexOf('\t') + 1));
                if (oFolder != null && Enum.TryParse(strLine.Substring(0, strLine.IndexOf('\t')), out StandardIpmFolder eType))
                    oStorage.dictPredefined[eType] = oFolder;
            }
            return oStorage;
        }

        private FolderInfo FindFolder(FolderInfo oFolder, string strEntryPath) =>
            oFolder.strEntryPath == strEntryPath ? oFolder : oFolder.GetSubFolders().Select(f => FindFolder(f, strEntryPath)).FirstOrDefault(f => f != null);

        /// <summary>A predefined folder of each kind is made once, at the top; a second request throws.</summary>
        public FolderInfo CreatePredefinedFolder(string strName, StandardIpmFolder eFolder)
        {
            if (dictPredefined.ContainsKey(eFolder))
                throw new InvalidOperationException("The predefined folder " + eFolder + " already exists.");
            return dictPredefined[eFolder] = RootFolder.AddSubFolder(strName);
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder eFolder) => dictPredefined.TryGetValue(eFolder, out FolderInfo oFolder) ? oFolder : null;

        internal void WriteEntry(string strName, byte[] bData)
        {
            using (Stream s = oZip.CreateEntry(strName, CompressionLevel.Fastest).Open())
                if (bData != null)
                    s.Write(bData, 0, bData.Length);
        }

        internal MapiMessage ReadItem(string strName)
        {
            string strTemp = Path.Combine(Path.GetTempPath(), "pst_item_" + Guid.NewGuid().ToString("N") + Path.GetExtension(strName));
            using (Stream s = oZip.GetEntry(strName).Open())
            using (FileStream fs = File.Create(strTemp))
                s.CopyTo(fs);
            try { return MapiMessage.FromFile(strTemp); }
            finally { File.Delete(strTemp); }
        }

        public void Dispose()
        {
            if (oZip == null)
                return;
            if (oZip.Mode == ZipArchiveMode.Create)
                WriteEntry(".store", Encoding.UTF8.GetBytes(Store.DisplayName.Replace('\n', ' ') + "\n"
                    + string.Concat(dictPredefined.Select(p => p.Key + "\t" + p.Value.strEntryPath + "\n"))));
            oZip.Dispose();
            oZip = null;
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage oStorage;
        internal readonly string strEntryPath;
        private readonly List<FolderInfo> lstSubFolders = new List<FolderInfo>();
        internal readonly List<string> lstItems = new List<string>();

        internal FolderInfo(PersonalStorage oStore, string strPath, string strName) { oStorage = oStore; strEntryPath = strPath; DisplayName = strName; }

        public string DisplayName { get; }
        public int ContentCount => lstItems.Count;
        public bool HasSubFolders => lstSubFolders.Count > 0;
        public List<FolderInfo> GetSubFolders() => lstSubFolders.ToList();
        public FolderInfo GetSubFolder(string strName) => GetSubFolder(strName, true);

        internal FolderInfo GetSubFolder(string strName, bool blIgnoreCase) =>
            lstSubFolders.FirstOrDefault(f => string.Compare(f.DisplayName, strName, blIgnoreCase) == 0);

        internal FolderInfo NewSubFolder(string strName)
        {
            FolderInfo oFolder = new FolderInfo(oStorage, strEntryPath + strName.Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C") + "/", strName);
            lstSubFolders.Add(oFolder);
            return oFolder;
        }

        /// <summary>Adds a folder, or returns the one of that name already there.</summary>
        public FolderInfo AddSubFolder(string strName) => AddSubFolder(strName, null);

        /// <summary>
        /// strContainerClass is ignored and kept nowhere, where the library sets it as the new
        /// folder's container class.
        /// </summary>
        public FolderInfo AddSubFolder(string strName, string strContainerClass)
        {
            FolderInfo oFolder = GetSubFolder(strName, false);
            if (oFolder != null)
                return oFolder;
            oFolder = NewSubFolder(strName);
            oStorage.WriteEntry(oFolder.strEntryPath, null);
            return oFolder;
        }

        private string AddItem(string strExtension, byte[] bData)
        {
            string strName = strEntryPath + (++oStorage.iItemCount).ToString("D5") + strExtension;
            oStorage.WriteEntry(strName, bData);
            lstItems.Add(strName);
            return strName;
        }

        /// <summary>Stores the message as MIME; returns its entry id.</summary>
        public string AddMessage(MapiMessage message)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                message.oMail.oMime.WriteTo(ms);
                return AddItem(".eml", ms.ToArray());
            }
        }

        /// <summary>Stores the contact as an Outlook .msg contact; returns its entry id.</summary>
        public string AddMapiMessageItem(MapiContact contact)
        {
            string strTemp = Path.Combine(Path.GetTempPath(), "pst_contact_" + Guid.NewGuid().ToString("N") + ".msg");
            try
            {
                contact.Save(strTemp, ContactSaveFormat.Msg);
                return AddItem(".msg", File.ReadAllBytes(strTemp));
            }
            finally { File.Delete(strTemp); }
        }

        /// <summary>The items of a store opened by FromFile, as messages.</summary>
        public List<MapiMessage> GetContents() => lstItems.Select(oStorage.ReadItem).ToList();
    }
}
