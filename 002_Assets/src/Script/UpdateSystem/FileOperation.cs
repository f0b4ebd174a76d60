namespace hotupdate
{
    public interface IFileOperation
    {
        // Intput : 
        //      strFilePath -> file full path; file path contains file name; For example : "c:/abc_path/aaa.txt";
        //      strPathDirectory -> directory name; For example : "c:/abc_path";
        // Output : 
        //      true if successful or false if not.
        
        string PathDirectory { get; set; }

        string OldPathDirectory { get; set; }
        
        /// <summary>
        /// nSize, not oBuffer.Length, gives how many bytes are written. It should not exceed the
        /// buffer length.
        /// </summary>
        bool CreateFile(string strFilePath, byte[] oBuffer, int nSize);

        bool DeleteFile(string strFilePath);

        /// <summary>
        /// Both arguments are full file paths, in the form shown above.
        /// </summary>
        bool CopyFile(string strSrc, string strDst);

        bool IsFileExists(string strFilePath);
        
        bool CreateDir(string strDir);

        bool DeleteDir(string strDir);        
    }
}
