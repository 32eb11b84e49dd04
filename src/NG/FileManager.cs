/*
 * Downloads a list of URLs one after another with WWW coroutines and writes each response into a
 * directory under the URL's file name. DownloadData resets the counters, then yields on
 * DownloadFile for each URL in turn, so only one request runs at a time. DownloadedFile counts
 * each file that ended without an error. The caller's delegate finally receives the number of
 * failures. Awake stores the component as the static instance, and downloadRate reports progress
 * as finished/total.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NG
{
    public class FileManager : NScript
    {	
		public string [] urls;
        private int downloadCount = 0;
        /// <summary>
        /// Each DownloadFile call overwrites this field, and DownloadData waits for one download to
        /// end before it starts the next.
        /// </summary>
        private WWW www;

        public delegate void delegateDownLoadedData(int failCount);
        public delegate void delegateDownLoadedFile(string error);
        private static FileManager _instance;
        public static FileManager instance
        {
            get
            {
                return _instance;
            }
        }

        private int totalCount = 0;
        private float    _downloadRate = 0;
        public string downloadRate
        {
            get
            {
                // Example: after 3 of 5 files succeed, this reads "3/5".
                return string.Empty + downloadCount + "/" + totalCount;
            }
        }
        public static bool Exist(string path)
        {
            return File.Exists(path);
        }
        private void  SaveFile(string path, byte[] byteData)
        {
            PrintDebug("SaveFile : " + path);
            // FileMode.Create truncates any existing file at the path, so downloading the same
            // file again replaces it.
            FileStream fs = new FileStream(path, System.IO.FileMode.Create);
       
            fs.Seek(0, SeekOrigin.Begin);

            fs.Write(byteData, 0, byteData.Length);
            
            fs.Close();
            FileInfo fi = new System.IO.FileInfo(path);
            MainGUI.instance.ShowMessage( "size = " + fi.Length );
        }
        private void DownloadedFile(string error)
        {
            // A null or empty error counts as success, and a failed file leaves downloadCount
            // unchanged.
            if( error == null || error.Length == 0 ) 
            {
                downloadCount++;
                _downloadRate = ((float)downloadCount ) / totalCount;
            }
        }
        
        public IEnumerator DownloadData(List<string> urls, string saveDir, delegateDownLoadedData function = null)
        {
            // Reading urls[0] needs at least one URL, so an empty list throws here before the
            // counters are reset.
            Game.instance.Log( "DownloadData : " + urls[0] );
            downloadCount = 0 ;
            totalCount = urls.Count;
            _downloadRate = ((float)downloadCount) / totalCount;

            for (int i = 0; i < totalCount; i++)
            {
                string url = urls[i];
                string filename = Path.GetFileName(url);

                yield return StartCoroutine(DownloadFile(url, (saveDir + filename), DownloadedFile));
                
            }
            if (function != null)
            {
                PrintDebug( "Download complete" );
                // Passes the failure count: with 5 URLs and 4 successes the delegate gets 1.
                function(totalCount - downloadCount); 
            }
            yield return null;
        }
        public IEnumerator DownloadFile(string url, string savePath, delegateDownLoadedFile function = null)
        {
            www = new WWW(url);
            PrintDebug("Start download file : " + url);
            Game.instance.Log( "Start download file : " + url );
            yield return www;
            PrintDebug("Downloaded file : " + url);
            
            // Only an error-free response is saved, and the loop waits frame by frame until isDone
            // before it writes the bytes.
            if (www.error == null)
            {
                do
                {
                    if (www.isDone)
                    {
                        SaveFile(savePath, www.bytes);
                    }
                    else
                    {
                        print("www.isDone : " + www.isDone);
                    }
                    yield return null;
                } while (!www.isDone);
            }
            else
            {
                Debug.LogWarning("DownloadFile error: " + www.error);
            }
            if (function != null)
            {
                function(www.error);
            }
        }
        void Awake()
        {
            _instance = this;
        }
        // Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
