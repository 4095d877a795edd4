/*
 * Unpacks a zip archive held in memory into a dictionary that maps each entry name to its
 * uncompressed bytes. It reads the entries in order with SharpZipLib's ZipInputStream.
 */
using System.IO;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class ZipUtil
{
    public ZipUtil()
    {

    }

    //バイナリをunzip
	//パスがキー、展開後のバイナリが値なDictionaryを返す
	public static Dictionary<string, byte[]> UnzipFromBytes(byte[] data){
		Dictionary<string, byte[]> returnDic = new Dictionary<string, byte[]>();

		using (MemoryStream memStream = new MemoryStream (data))
		{
			ZipInputStream zipStream = new ZipInputStream (memStream);
			ZipEntry zipEntry;
			while ((zipEntry = zipStream.GetNextEntry ()) != null)
			{
				MemoryStream fileStream = new MemoryStream ();
				StreamUtils.Copy (zipStream, fileStream, new byte[4096]);
				// Dictionary.Add throws on a repeated entry name, and directory entries give empty
				// arrays.
				returnDic.Add (zipEntry.Name, fileStream.ToArray ());
				fileStream.Close ();
			}
			zipStream.Close ();
			memStream.Close ();
		}
		return returnDic;
	}

}
