// Stand-in for Chilkat Tar (paid): the unlock refuses, so no archive is written.
namespace Chilkat
{
    public class Tar
    {
        public string WriteFormat { get; set; }
        public string LastErrorText { get; private set; } = "";
        public bool UnlockComponent(string strCode) { LastErrorText = "Component not unlocked."; return false; }
        public bool AddDirRoot(string strPath) { return false; }
        public bool WriteTarGz(string strPath) { return false; }
    }
}
