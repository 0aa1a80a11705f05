/*
 * An asset holding the names of the AC global variables for the flash drive and the flash file,
 * plus progress texts for copying, unzipping and uploading.
 */
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    [CreateAssetMenu(fileName = "PCScreenConfig", menuName = "PCScreen/FileCommanderConfig", order = 1)]
    public class FileCommanderConfig : ScriptableObject
    {
        public string FlashDriveVariableName;
        public string FlashFileVariableName;
        public string CopyProgressText;
        public string UnzipProgressText;
        public string UploadProgressText;
    }
}
