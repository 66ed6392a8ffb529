// Writes the .resx files of MainForm, EditorPanel and NewClasspathElem with blank placeholder
// art (the first commit has none).  Run from BELTATRAProxy:
//   mcs -r:System.Windows.Forms -r:System.Drawing tools/Placeholders.cs -out:/tmp/Placeholders.exe
//   mono /tmp/Placeholders.exe
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

// Mono cannot serialize an ImageListStreamer, so this writes the "Data" it reads back:
// "MSFt", then run-length coded (count, byte) pairs of a 28-byte image list header,
// a bitmap of the images side by side and a bitmap of their mask (white: transparent).
[Serializable]
class BlankImageStream : ISerializable
{
	/// <summary>
	/// Number of 16x16 images. It is written as a ushort, so it must stay below 65536.
	/// </summary>
	int count;

	public BlankImageStream(int count)
	{
		this.count = count;
	}

	/// <summary>
	/// SetType below makes the formatter record an ImageListStreamer, so reading the resource back
	/// yields one built from "Data".
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		MemoryStream plain = new MemoryStream();
		BinaryWriter w = new BinaryWriter(plain);
		// The image list header is 28 bytes: seven ushorts, one int and four shorts.
		w.Write((ushort)0x4C49); w.Write((ushort)0x101);
		w.Write((ushort)count); w.Write((ushort)count); w.Write((ushort)4);
		w.Write((ushort)16); w.Write((ushort)16); w.Write(-1); w.Write((ushort)1);
		for (int i = 0; i < 4; i++)
			w.Write((short)-1);
		// Both bitmaps hold the images side by side, so 13 images give a 208x16 bitmap. The mask
		// is white as well, which makes every pixel transparent.
		writeWhiteBitmap(w, 16 * count, 16);
		writeWhiteBitmap(w, 16 * count, 16);
		w.Flush();
		MemoryStream coded = new MemoryStream();
		coded.Write(new byte[] { 0x4D, 0x53, 0x46, 0x74 }, 0, 4);
		byte[] bytes = plain.ToArray();
		for (int i = 0; i < bytes.Length; )
		{
			// A run is capped at 255 because its length is stored in one byte. For example, 300
			// equal bytes become (255, b) then (45, b).
			int run = 1;
			while (run < 255 && i + run < bytes.Length && bytes[i + run] == bytes[i])
				run++;
			coded.WriteByte((byte)run);
			coded.WriteByte(bytes[i]);
			i += run;
		}
		info.SetType(typeof(ImageListStreamer));
		info.AddValue("Data", coded.ToArray());
	}

	// a 24-bit BMP file, white
	static void writeWhiteBitmap(BinaryWriter w, int width, int height)
	{
		// Rows are padded to a multiple of 4 bytes. Width 5 gives 15 bytes, padded to 16; width
		// 208 gives 624, which is already aligned.
		int rowSize = (width * 3 + 3) & ~3;
		// Pixel data starts at 54, after the 14-byte file header and the 40-byte info header.
		w.Write((ushort)0x4D42); w.Write(54 + rowSize * height); w.Write(0); w.Write(54);
		w.Write(40); w.Write(width); w.Write(height); w.Write((ushort)1); w.Write((ushort)24);
		w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
		for (int i = 0; i < rowSize * height; i++)
			w.Write((byte)0xFF);
	}
}

class Placeholders
{
	const string DRAWING = ", System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

	// a 16x16 icon file, fully transparent
	static byte[] blankIcon()
	{
		MemoryStream ico = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ico);
		// The directory entry's data offset, 22, is the 6-byte header plus one 16-byte entry.
		w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)1);
		w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0);
		// The image size is 40 + 1024 + 64 = 1128: the info header, the 32-bit colour pixels, then
		// a 1-bit mask of 16 rows padded to 4 bytes each.
		w.Write((ushort)1); w.Write((ushort)32); w.Write(40 + 16 * 16 * 4 + 16 * 4); w.Write(22);
		// The height is 32, twice the icon's, because the colour image and the mask are stacked.
		w.Write(40); w.Write(16); w.Write(32); w.Write((ushort)1); w.Write((ushort)32);
		w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
		// All-zero colour under an all-set mask leaves every pixel transparent.
		w.Write(new byte[16 * 16 * 4]);
		for (int i = 0; i < 16 * 4; i++)
			w.Write((byte)0xFF);
		w.Flush();
		return ico.ToArray();
	}

	// a 16x16 PNG, fully transparent
	static byte[] blankImage()
	{
		MemoryStream png = new MemoryStream();
		// A new 32-bit ARGB bitmap starts with every pixel transparent.
		new Bitmap(16, 16).Save(png, ImageFormat.Png);
		return png.ToArray();
	}

	static byte[] serialized(object value)
	{
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, value);
		return stream.ToArray();
	}

	static string data(string name, string type, string mimeType, byte[] value)
	{
		// InsertLineBreaks breaks the text every 76 characters with CRLF. Each break becomes LF
		// plus the eight-space indent of the value element.
		string base64 = Convert.ToBase64String(value, Base64FormattingOptions.InsertLineBreaks);
		// Without a type attribute, the reader takes the type from the serialized data itself.
		return "  <data name=\"" + name + "\"" + (type == null ? "" : " type=\"" + type + "\"")
			+ " mimetype=\"application/x-microsoft.net.object." + mimeType + ".base64\">\n"
			+ "    <value>\n        " + base64.Replace("\r\n", "\n        ") + "\n    </value>\n  </data>\n";
	}

	static string imageStream(string name, int count)
	{
		return data(name, null, "binary", serialized(new BlankImageStream(count)));
	}

	static string image(string name)
	{
		return data(name, "System.Drawing.Bitmap" + DRAWING, "bytearray", blankImage());
	}

	static void write(string file, params string[] entries)
	{
		string forms = ", System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
		// Any existing .resx is replaced without asking.
		File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n"
			+ "  <resheader name=\"resmimetype\">\n    <value>text/microsoft-resx</value>\n  </resheader>\n"
			+ "  <resheader name=\"version\">\n    <value>2.0</value>\n  </resheader>\n"
			+ "  <resheader name=\"reader\">\n    <value>System.Resources.ResXResourceReader" + forms + "</value>\n  </resheader>\n"
			+ "  <resheader name=\"writer\">\n    <value>System.Resources.ResXResourceWriter" + forms + "</value>\n  </resheader>\n"
			+ "  <!-- blank placeholders written by tools/Placeholders.cs -->\n"
			+ String.Concat(entries) + "</root>\n");
	}

	static void Main()
	{
		// Each count sets how many blank images the list holds and so the bitmap width, for
		// example 13 × 16 = 208 pixels.
		write("src/com/renrador/alvaDex/MainForm.resx",
			imageStream("toolBarIcons.ImageStream", 13),
			data("$this.Icon", "System.Drawing.Icon" + DRAWING, "bytearray", blankIcon()));
		write("src/com/renrador/alvaDex/EditorPanel.resx",
			imageStream("javaIcons.ImageStream", 8),
			image("deleteButton.Image"),
			image("addPlusButton.Image"),
			image("addButton.Image"));
		write("src/com/renrador/alvaDex/NewClasspathElem.resx",
			imageStream("fileIconList.ImageStream", 4),
			data("fileTreeView.SelectedNodes", null, "binary", serialized(new ArrayList())));
	}
}
