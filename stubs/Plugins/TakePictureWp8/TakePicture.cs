// Stand-in for the TakePictureWp8 native plug-in: asynchronous text-file read, device name, picked picture bytes.
using System;
using System.IO;
using System.Threading.Tasks;

namespace TakePictureWp8
{
	public static class TakePicture
	{
		public static volatile bool mActionDone;
		public static string mStrRet;
		public static byte[] mArrBytePicture;

		public static void ReadContentTextFileAsyncWrap(string path)
		{
			mActionDone = false;
			mStrRet = null;
			Task.Run(() =>
			{
				try { mStrRet = File.ReadAllText(path); }
				catch (IOException) { mStrRet = null; }
				catch (UnauthorizedAccessException) { mStrRet = null; }
				mActionDone = true;
			});
		}

		public static string GetDeviceName()
		{
			return Environment.MachineName;
		}
	}
}
