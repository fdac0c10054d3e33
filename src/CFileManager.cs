/*
 * Routes the program's file operations through one shared handler object, which the private
 * constructor sets to a DirectFileIOHandler rooted at "Data/". Each handler puts its base path in
 * front of the caller's path. The direct handler reads maps, lists files and checks existence on
 * disk under the relative path "Assets/Resources/", loads text assets through Resources.Load, and
 * writes under Application.dataPath. FileIOASTextAsset works only through Resources. The public
 * methods forward to the handler and answer null or false when it is absent, and the two static
 * ones first fetch the singleton through GetInstance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


// This Class Can Access Resouces in Intra PC
public sealed class CFileManager {
	
    /// <summary>
    /// Delegates to the generic Singleton helper; the static methods below use it, so they act on
    /// the same handler as calls made on an instance.
    /// </summary>
    public static CFileManager GetInstance { get { return Singleton<CFileManager>.GetInstance; } }
    
    /// <summary>
    /// Every virtual here answers "nothing": null from Load, LoadMap and GetFileListInDirectory,
    /// false from Save, but true from IsExistFile, so a subclass that skips an override gets those
    /// defaults.
    /// </summary>
    private class DataFileHandler
    {
        /// <summary>
        /// Set by each subclass constructor and put in front of every path the handler receives, so
        /// callers pass paths relative to it.
        /// </summary>
        protected string _basePath=  "";
        public string BasePath
        {
            get
            {
                return _basePath;
            }
        }
        public virtual TextAsset Load(string path)
        {
            return null;
        }
        public virtual Stream LoadMap(string path)
        {
            return null;
        }

        public virtual bool Save(string path, Stream stream)
        {
            return false;
        }

        public virtual string[] GetFileListInDirectory(string fileName,string patten, string filter)
        {
            return null;
        }
        public virtual bool IsExistFile(string path, string fileName)
        {
            return true;
        }
    }

    private class DirectFileIOHandler : DataFileHandler
    {
        public DirectFileIOHandler(string basePath)
        {
            _basePath = basePath;
        }
        /// <summary>
        /// Copies the whole file into a MemoryStream, so the file handle is released when the using
        /// block ends and the caller gets an in-memory stream at position 0; any exception is
        /// logged and null is returned.
        /// </summary>
        public override Stream LoadMap(string path)
        {
			string fullPath = "Assets/Resources/"+_basePath + path;
			
            MemoryStream stream = null;
            try
            {
                using (Stream fstream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    if(fstream!=null)
                    {
                        byte[] bytes = new byte[fstream.Length];
                        fstream.Read(bytes, 0, bytes.Length);
                        stream = new MemoryStream(bytes);
                    }
                } 
            }
            catch (DirectoryNotFoundException)
            {
                Debug.LogError(fullPath + " DirectoryNotFoundException");
            }
            catch (FileNotFoundException)
            {
                Debug.LogError(fullPath + " FileNotFoundException");
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return stream;
        }

        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder without extension; the as
        /// cast yields null both for a missing asset and for an asset that is not a TextAsset.
        /// </summary>
        public override TextAsset Load(string path)
        {
            return Resources.Load(_basePath + path) as TextAsset;
        }

        public override bool Save(string path, Stream stream)
        {
            // Rewinds first so the whole stream is written whatever its current position; the
            // stream therefore must support seeking and report its Length.
            stream.Seek(0, SeekOrigin.Begin);
            byte[] buff = new byte[stream.Length];
            stream.Read(buff, 0, buff.Length);
            return Save(path, buff);
        }

        /// <summary>
        /// Returns names relative to the directory, with pFilter removed. The directory is
        /// "Assets/Resources/" + _basePath + pPath, as LoadMap reads. Example: base "Data/", pPath
        /// "Maps", filter ".txt", file "Assets/Resources/Data/Maps\m01.txt" becomes "/m01".
        /// </summary>
        public override string[] GetFileListInDirectory(string pPath, string pPatten,string pFilter)
        {
            // A null pPatten is allowed: string concatenation treats it as empty, so the search
            // pattern becomes "*" followed by the filter.
            if (pPath == null || pFilter == null) return null;
            string[] ret;
            string path = "Assets/Resources/" + _basePath + pPath;
            // For example, pattern "m" and filter ".txt" give "m*.txt".
            string target = pPatten + "*" + pFilter;
            try
            {
                ret = Directory.GetFiles(path, target);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Exception caught in CFileManager.GetFileListInDirectory(). " + ex.Message);
                return null;
            }

            for (int i = 0; i < ret.Length; i++)
            {
                // Order matters: the directory prefix is cut first, leaving the separator that
                // GetFiles put before the name, then the filter's length is cut from the end, then
                // backslashes become forward slashes.
                ret[i] = ret[i].Remove(0, path.Length);
                ret[i] = ret[i].Remove(ret[i].Length - pFilter.Length);
                ret[i] = ret[i].Replace('\\', '/');
            }
            return ret;
        }

        /// <summary>
        /// Looks under Assets/Resources/, like LoadMap and GetFileListInDirectory.
        /// </summary>
        public override bool IsExistFile(string path, string fileName)
        {
            if (path == null || fileName == null) return false;
            // Example: base "Data/", path "Maps" and name "m01.txt" check
            // "Assets/Resources/Data/Maps/m01.txt", so the name needs its extension here, unlike
            // the Resources-based lookup.
            return File.Exists("Assets/Resources/" + (_basePath + path) + "/" + fileName);
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one; the target directory must
        /// already exist, and exceptions from FileStream reach the caller rather than turning into
        /// false.
        /// </summary>
        private bool Save(string path, byte[] data)
        {
            if (path == null)
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
			
			// The readers use the relative "Assets/Resources/" path while this uses
			// Application.dataPath; the two name the same folder only when Application.dataPath is
			// the Assets folder under the working directory.
			string fullPath = Application.dataPath + "/Resources/" + _basePath + path;
            var file = new FileStream(fullPath, FileMode.Create, FileAccess.Write);
            file.Write(data, 0, data.Length);
            file.Close();
            Debug.Log("<color=yellow>[DirectFileIOHandler] Save2 : </color>" + fullPath);
            return true;
        }
    }

    /// <summary>
    /// Works only through Resources and leaves LoadMap and Save to the base class, so with this
    /// handler those return null and false.
    /// </summary>
    private class FileIOASTextAsset : DataFileHandler
    {
        public FileIOASTextAsset(string basePath)
        {
            _basePath = basePath;
        }
        public override TextAsset Load(string path)
        {
            // Backslashes become forward slashes because Resources paths are separated by "/".
            return Resources.Load((_basePath + path).Replace('\\', '/')) as TextAsset;
        }

        public override string[] GetFileListInDirectory(string pFileName, string pPatten, string pFilter)
        {
            if(pFileName == null || pFilter == null)
            {
                return null;
            }

            // LoadAll loads every asset in that Resources folder, so the cost grows with the
            // folder's contents.
            UnityEngine.Object[] loadeds = Resources.LoadAll(_basePath+pFileName);
            List<string> retval = new List<string>();
            foreach (var loaded in loadeds)
            {
                // Matching ignores case: the name must start with pPatten and end with pFilter.
                if (loaded.name.ToLower().StartsWith(pPatten.ToLower()) && loaded.name.ToLower().EndsWith(pFilter.ToLower())==true)
                {
                    // Exactly four characters are cut from the end whatever the filter's length;
                    // for example the name "stage_map" with filter "_map" gives "/stage".
                    retval.Add("/" + loaded.name.Substring(0,loaded.name.Length-4));
                   
                }
            }
            return retval.ToArray();
        }

        public override bool IsExistFile(string path, string fileName)
        {
            if (path == null || fileName == null) return false;
            // Existence is tested by loading the asset, so a found asset is loaded as a side
            // effect.
            if (Resources.Load(_basePath + path + "/" + fileName) == null) return false;
            return true;
        }
    }
    
    


    /// <summary>
    /// The single handler, set once in the constructor.
    /// </summary>
    private DataFileHandler _handler;
    
	

    public Stream LoadMap(string pFileName)
    {
        if (_handler != null)
        {
            return _handler.LoadMap(pFileName);
        }
        return null;
    }
    
    /// <summary>
    /// The null checks run before GetInstance, so bad input never touches the singleton.
    /// </summary>
    public static string[] GetFileListInDirectory(string fileName, string pPatten, string pFilter)
    {
        if (fileName == null || pFilter == null)
        {
            return null;
        }
        CFileManager controller = GetInstance;
        if (controller._handler != null)
        {
            return controller._handler.GetFileListInDirectory(fileName , pPatten, pFilter);
        }
        return null;
    }

    public TextAsset LoadFile(string pFileName)
    {
        if (_handler != null)
        {
            return _handler.Load(pFileName);
        }
        return null;
    }

    /// <summary>
    /// With DirectFileIOHandler this writes the stream's whole content to a file under Resources;
    /// with FileIOASTextAsset it returns false.
    /// </summary>
    public bool SaveFile(string pFileName, Stream pStream)
    {
        if (_handler != null)
        {
            return _handler.Save(pFileName, pStream);
        }
        return false;
    }

    public static bool IsExistFile(string path, string fileName)
    {
        if (path == null || fileName == null)
        {
            return false;
        }
        CFileManager controller = GetInstance;
        if (controller._handler != null)
        {
            return controller._handler.IsExistFile(path, fileName);
        }
        return false;
    }

    /// <summary>
    /// Works on dirPath as given, without the handler's base path; returns true whether the
    /// directory already existed or was just created, and Directory.CreateDirectory also creates
    /// missing parent folders.
    /// </summary>
    public static bool CreateDirectory(string dirPath)
    {
        if(dirPath == null || dirPath=="")
        {
            return false;
        }

        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }
        return true;
    }

    /// <summary>
    /// Unlike the other wrappers this does not check _handler, relying on the constructor to set
    /// it; it returns "Data/".
    /// </summary>
    public string ParentDirectory()
    {
        return _handler.BasePath;
    }
    
    private CFileManager()
    {
        // With this base, LoadMap("Maps/a.txt") reads "Assets/Resources/Data/Maps/a.txt" and
        // LoadFile("Maps/a") loads the Resources path "Data/Maps/a".
        _handler = new DirectFileIOHandler("Data/");
    }
    
}
