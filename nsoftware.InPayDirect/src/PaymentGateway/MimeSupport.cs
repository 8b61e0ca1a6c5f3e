using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

// The parts, headers, byte and text helpers and the streams that the MIME reader and writer
// (MimeMessage.cs) works with.
namespace PaymentGateway {
	/// <summary>Byte sequences the MIME reader and writer use.</summary>
	internal static class FieldLengthChecker {
		/// <summary>No bytes.</summary>
		public static readonly byte[] S = new byte[0];

		/// <summary>A line break.</summary>
		public static readonly byte[] C = new byte[] { 13, 10 };

		/// <summary>The blank line that ends a header block.</summary>
		public static readonly byte[] oy = new byte[] { 13, 10, 13, 10 };
	}

	internal static class ArrayUtil {
		/// <summary>Copies <paramref name="count"/> bytes.</summary>
		public static void i(byte[] source, int sourceIndex, byte[] target, int targetIndex, int count) {
			Array.Copy(source, sourceIndex, target, targetIndex, count);
		}
	}

	/// <summary>A growing byte array.</summary>
	internal sealed class ByteBuilder {
		private MemoryStream data = new MemoryStream();

		public ByteBuilder() {
		}

		public ByteBuilder(byte[] initial) {
			W(initial);
		}

		public void v(byte[] bytes) {
			W(bytes);
		}

		public void W(byte[] bytes) {
			data.Write(bytes, 0, bytes.Length);
		}

		public void q(byte[] bytes, int offset, int count) {
			data.Write(bytes, offset, count);
		}

		public void D(byte[] bytes, int offset, int count) {
			data.Write(bytes, offset, count);
		}

		public byte[] L() {
			return data.ToArray();
		}

		/// <summary>Whether <paramref name="bytes"/> starts with <paramref name="prefix"/>.</summary>
		public static bool B(byte[] bytes, byte[] prefix) {
			if (bytes.Length < prefix.Length) return false;
			for (int i = 0; i < prefix.Length; i++) {
				if (bytes[i] != prefix[i]) return false;
			}
			return true;
		}

		/// <summary>The index of <paramref name="pattern"/> in <paramref name="bytes"/> between <paramref name="start"/> and <paramref name="end"/>, or -1.</summary>
		public static int Q(byte[] bytes, byte[] pattern, int start, int end) {
			for (int i = Math.Max(start, 0); i + pattern.Length <= end; i++) {
				int j = 0;
				while (j < pattern.Length && bytes[i + j] == pattern[j]) j++;
				if (j == pattern.Length) return i;
			}
			return -1;
		}
	}

	internal sealed class TextBuilder {
		private StringBuilder text = new StringBuilder();

		public void b(string value) {
			text.Append(value);
		}

		public string k() {
			return text.ToString();
		}
	}

	internal static class RegexUtil {
		public static string a(string input, string pattern, string replacement) {
			return Regex.Replace(input ?? "", pattern, replacement);
		}
	}

	/// <summary>The header text codec of a MIME message: its charset, RFC 2047 encoded words and folding.</summary>
	internal sealed class TextDecoder {
		private string charset = "";

		/// <summary>The charset of header text; empty means ISO-8859-1.</summary>
		public string Q() {
			return charset;
		}

		private Encoding GetEncoding() {
			return Encoding.GetEncoding(charset.Length == 0 ? "iso-8859-1" : charset);
		}

		/// <summary>The text of <paramref name="bytes"/>.</summary>
		public string u(byte[] bytes) {
			return GetEncoding().GetString(bytes);
		}

		/// <summary>The value with its RFC 2047 encoded words (=?charset?B|Q?text?=) decoded.</summary>
		public string l(string value) {
			return Regex.Replace(value ?? "", "=\\?([^?]+)\\?([BbQq])\\?([^?]*)\\?=", delegate(Match m) {
				try {
					Encoding encoding = Encoding.GetEncoding(m.Groups[1].Value);
					byte[] bytes;
					if (m.Groups[2].Value.ToUpperInvariant() == "B") {
						bytes = Convert.FromBase64String(m.Groups[3].Value);
					} else {
						MemoryStream decoded = new MemoryStream();
						string text = m.Groups[3].Value;
						for (int i = 0; i < text.Length; i++) {
							if (text[i] == '_') decoded.WriteByte(32);
							else if (text[i] == '=' && i + 2 < text.Length) {
								decoded.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
								i += 2;
							} else decoded.WriteByte((byte)text[i]);
						}
						bytes = decoded.ToArray();
					}
					return encoding.GetString(bytes);
				} catch (Exception) {
					return m.Value;
				}
			});
		}

		/// <summary>
		/// <paramref name="name"/> and <paramref name="value"/> as one header, folded at a space so
		/// that a line is at most <paramref name="width"/> characters where the value allows it.
		/// </summary>
		public string i(string name, string value, int width) {
			StringBuilder result = new StringBuilder(name);
			int lineLength = name.Length;
			foreach (string word in (value ?? "").Split(' ')) {
				if (lineLength > name.Length && lineLength + 1 + word.Length > width) {
					result.Append("\r\n ");
					lineLength = 1;
				} else if (lineLength > name.Length) {
					result.Append(' ');
					lineLength++;
				}
				result.Append(word);
				lineLength += word.Length;
			}
			return result.ToString();
		}
	}

	/// <summary>One header of a MIME part.</summary>
	internal sealed class MimeHeader {
		private string name;
		private string value;

		public MimeHeader(string name, string value) {
			this.name = name ?? "";
			this.value = value ?? "";
		}

		/// <summary>Whether the header is named <paramref name="other"/> (any case).</summary>
		public bool c(string other) {
			return string.Equals(name, other, StringComparison.OrdinalIgnoreCase);
		}

		public string z() {
			return name;
		}

		public string VR() {
			return value;
		}

		public void O(string newValue) {
			value = newValue ?? "";
		}
	}

	/// <summary>A list of parts or headers.</summary>
	internal sealed class Addenda {
		private List<object> items = new List<object>();

		public int l() {
			return items.Count;
		}

		public object a(int index) {
			return items[index];
		}

		public object E(int index) {
			return items[index];
		}

		public void Add(object item) {
			items.Add(item);
		}

		/// <summary>Inserts <paramref name="item"/> at <paramref name="index"/>.</summary>
		public void CompareText(object item, int index) {
			items.Insert(index, item);
		}

		/// <summary>Keeps the first <paramref name="count"/> items.</summary>
		public void B(int count) {
			if (count < items.Count) items.RemoveRange(count, items.Count - count);
		}

		public void Clear() {
			items.Clear();
		}
	}

	internal static class HeaderUtil {
		/// <summary>Whether <paramref name="headers"/> holds a header named <paramref name="name"/>.</summary>
		public static bool a(Addenda headers, string name) {
			for (int i = 0; i < headers.l(); i++) {
				if (((MimeHeader)headers.E(i)).c(name)) return true;
			}
			return false;
		}

		/// <summary>Adds the headers of <paramref name="text"/> ("Name: value" lines; indented lines continue the one before).</summary>
		public static void O(Addenda headers, string text) {
			MimeHeader last = null;
			foreach (string line in (text ?? "").Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None)) {
				if (line.Length == 0) continue;
				if ((line[0] == ' ' || line[0] == '\t') && last != null) {
					last.O(last.VR() + " " + line.Trim());
					continue;
				}
				int colon = line.IndexOf(':');
				if (colon <= 0) continue;
				last = new MimeHeader(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
				headers.Add(last);
			}
		}
	}

	/// <summary>
	/// One part of a MIME message: its headers, and its body as bytes in memory (K), a file (rq),
	/// a stream (rs) or, for a parsed part, an offset (aqc) and length (L) in the source.
	/// </summary>
	internal sealed class MimePart {
		public byte[] K = new byte[0];
		public long aqc;
		public long L = -1;
		private Addenda headers = new Addenda();
		private string headersText = "";
		private string fileName = "";
		private DataStream stream;

		public MimePart(bool encoded, MimeMessage owner) {
		}

		/// <summary>The headers.</summary>
		public Addenda rL() {
			return headers;
		}

		/// <summary>The file the body was decoded into.</summary>
		public void rL(string file) {
			fileName = file ?? "";
		}

		public string rq() {
			return fileName;
		}

		public DataStream rs() {
			return stream;
		}

		/// <summary>The raw header text of the part.</summary>
		public string rc() {
			return headersText;
		}

		/// <summary>Takes <paramref name="parsed"/> as the headers, replacing or adding to the present ones.</summary>
		public void v(Addenda parsed, bool replace, bool isMain) {
			if (replace) headers.Clear();
			for (int i = 0; i < parsed.l(); i++) headers.Add(parsed.E(i));
		}

		private MimeHeader Find(string name) {
			for (int i = 0; i < headers.l(); i++) {
				MimeHeader header = (MimeHeader)headers.E(i);
				if (header.c(name)) return header;
			}
			return null;
		}

		/// <summary>The content type, without its parameters.</summary>
		public string D() {
			MimeHeader header = Find("Content-Type");
			if (header == null) return "";
			string value = header.VR();
			int semicolon = value.IndexOf(';');
			return (semicolon >= 0 ? value.Substring(0, semicolon) : value).Trim();
		}

		/// <summary>Sets the content type, keeping its parameters.</summary>
		public void E(string type) {
			MimeHeader header = Find("Content-Type");
			if (header == null) {
				headers.Add(new MimeHeader("Content-Type", type));
				return;
			}
			string value = header.VR();
			int semicolon = value.IndexOf(';');
			header.O(type + (semicolon >= 0 ? value.Substring(semicolon) : ""));
		}

		/// <summary>The boundary parameter of the content type.</summary>
		public string c() {
			MimeHeader header = Find("Content-Type");
			if (header == null) return "";
			Match match = Regex.Match(header.VR(), "boundary\\s*=\\s*(\"([^\"]*)\"|[^;\\s]+)", RegexOptions.IgnoreCase);
			if (!match.Success) return "";
			return match.Groups[2].Success ? match.Groups[2].Value : match.Groups[1].Value;
		}

		/// <summary>Sets the boundary parameter of the content type.</summary>
		public void p(string boundary) {
			MimeHeader header = Find("Content-Type");
			if (header == null) {
				header = new MimeHeader("Content-Type", "");
				headers.Add(header);
			}
			string value = Regex.Replace(header.VR(), ";?\\s*boundary\\s*=\\s*(\"[^\"]*\"|[^;\\s]+)", "", RegexOptions.IgnoreCase);
			header.O(value + "; boundary=\"" + boundary + "\"");
		}

		/// <summary>The transfer encoding: 1 quoted-printable, 2 base64, 0 any other.</summary>
		public int ro() {
			MimeHeader header = Find("Content-Transfer-Encoding");
			string value = header == null ? "" : header.VR().Trim();
			if (string.Equals(value, "quoted-printable", StringComparison.OrdinalIgnoreCase)) return 1;
			if (string.Equals(value, "base64", StringComparison.OrdinalIgnoreCase)) return 2;
			return 0;
		}

		/// <summary>The length of the body.</summary>
		public int re() {
			if (L >= 0) return (int)L;
			if (fileName.Length > 0) return (int)new FileInfo(fileName).Length;
			return K.Length;
		}
	}

	/// <summary>The input (acg) and output (G) of a part being written or saved, and its transfer decoders and encoders.</summary>
	internal sealed class WriteContext {
		public DataStream acg;
		public DataStream G;

		public WriteContext(object owner, object syncRoot) {
		}

		private byte[] ReadInput() {
			MemoryStream data = new MemoryStream();
			byte[] buffer = new byte[8192];
			int count;
			while ((count = acg.Read(buffer)) > 0) {
				data.Write(buffer, 0, count);
			}
			return data.ToArray();
		}

		private void Write(byte[] bytes) {
			G.K(bytes, 0, bytes.Length);
		}

		/// <summary>Decodes quoted-printable input; an invalid escape is kept as it is when <paramref name="ignoreInvalid"/> is set.</summary>
		public void jq(bool ignoreInvalid) {
			byte[] input = ReadInput();
			MemoryStream output = new MemoryStream();
			for (int i = 0; i < input.Length; i++) {
				if (input[i] != '=') {
					output.WriteByte(input[i]);
					continue;
				}
				if (i + 1 < input.Length && input[i + 1] == '\n') { i += 1; continue; }
				if (i + 2 < input.Length && input[i + 1] == '\r' && input[i + 2] == '\n') { i += 2; continue; }
				int value;
				if (i + 2 < input.Length && int.TryParse(Encoding.ASCII.GetString(input, i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out value)) {
					output.WriteByte((byte)value);
					i += 2;
				} else if (ignoreInvalid) {
					output.WriteByte(input[i]);
				} else {
					throw new EngineException(-1, "Invalid quoted-printable data.");
				}
			}
			Write(output.ToArray());
		}

		/// <summary>Decodes base64 input.</summary>
		public void Qv() {
			string text = Regex.Replace(Encoding.ASCII.GetString(ReadInput()), "[^A-Za-z0-9+/=]", "");
			Write(Convert.FromBase64String(text));
		}

		/// <summary>Encodes the input as quoted-printable, lines at most 76 characters.</summary>
		public void QR() {
			byte[] input = ReadInput();
			StringBuilder output = new StringBuilder();
			int lineLength = 0;
			for (int i = 0; i < input.Length; i++) {
				byte b = input[i];
				if (b == 13 && i + 1 < input.Length && input[i + 1] == 10) {
					output.Append("\r\n");
					lineLength = 0;
					i++;
					continue;
				}
				bool lineEnd = i + 1 >= input.Length || input[i + 1] == 13;
				string piece = ((b >= 33 && b <= 126 && b != '=') || ((b == 32 || b == 9) && !lineEnd)) ? ((char)b).ToString() : "=" + b.ToString("X2");
				if (lineLength + piece.Length > 75) {
					output.Append("=\r\n");
					lineLength = 0;
				}
				output.Append(piece);
				lineLength += piece.Length;
			}
			Write(Encoding.ASCII.GetBytes(output.ToString()));
		}

		/// <summary>Encodes the input as base64, lines of 76 characters.</summary>
		public void Qb() {
			Write(Encoding.ASCII.GetBytes(Convert.ToBase64String(ReadInput(), Base64FormattingOptions.InsertLineBreaks)));
		}
	}

	/// <summary>A temporary or named file.</summary>
	internal sealed class TempFile {
		private string path;

		public TempFile(string path) {
			this.path = path;
		}

		/// <summary>A new empty file in <paramref name="directory"/> (the system temp folder when empty).</summary>
		public static TempFile h(string directory) {
			string folder = string.IsNullOrEmpty(directory) ? Path.GetTempPath() : directory;
			string file = Path.Combine(folder, Path.GetRandomFileName());
			File.WriteAllBytes(file, new byte[0]);
			return new TempFile(file);
		}

		public string q() {
			return path;
		}

		/// <summary>The length of the file.</summary>
		public long A() {
			return new FileInfo(path).Length;
		}
	}

	internal sealed class MemoryReadStream : DataStream {
		private byte[] data;
		private int position;

		public MemoryReadStream(byte[] data) {
			this.data = data ?? new byte[0];
		}

		public override int ReadByte() {
			return position < data.Length ? data[position++] : -1;
		}

		public override int Read(byte[] buffer, int offset, int count) {
			if (count == 0) return 0;
			if (position >= data.Length) return -1;
			int n = Math.Min(count, data.Length - position);
			Array.Copy(data, position, buffer, offset, n);
			position += n;
			return n;
		}

		public override long Seek(long offset) {
			long target = Math.Max(0, Math.Min(data.Length, position + offset));
			long moved = target - position;
			position = (int)target;
			return moved;
		}

		public override int Y() {
			return data.Length - position;
		}
	}

	internal sealed class FileReadStream : DataStream {
		private FileStream file;

		public FileReadStream(string path) {
			file = new FileStream(path, FileMode.Open, FileAccess.Read);
		}

		public override int ReadByte() {
			return file.ReadByte();
		}

		public override int Read(byte[] buffer, int offset, int count) {
			if (count == 0) return 0;
			int n = file.Read(buffer, offset, count);
			return n == 0 ? -1 : n;
		}

		public override long Seek(long offset) {
			long before = file.Position;
			return file.Seek(offset, SeekOrigin.Current) - before;
		}

		public override int Y() {
			return (int)(file.Length - file.Position);
		}

		public override void Flush() {
			file.Dispose();
		}
	}

	/// <summary>Reads through another stream.</summary>
	internal sealed class ReadBufferStream : DataStream {
		private DataStream source;

		public ReadBufferStream(DataStream source) {
			this.source = source;
		}

		public override int ReadByte() {
			return source.ReadByte();
		}

		public override int Read(byte[] buffer, int offset, int count) {
			return source.Read(buffer, offset, count);
		}

		public override long Seek(long offset) {
			return source.Seek(offset);
		}

		public override int Y() {
			return source.Y();
		}

		public override void Flush() {
			source.Flush();
		}
	}

	internal sealed class MemoryWriteStream : DataStream {
		private MemoryStream data = new MemoryStream();

		public override int ReadByte() {
			return -1;
		}

		public override int Read(byte[] buffer, int offset, int count) {
			return -1;
		}

		public override void K(byte[] buffer, int offset, int count) {
			data.Write(buffer, offset, count);
		}

		/// <summary>The bytes written.</summary>
		public byte[] c() {
			return data.ToArray();
		}
	}

	internal sealed class FileWriteStream : DataStream {
		private FileStream file;

		public FileWriteStream(string path) {
			file = new FileStream(path, FileMode.Create, FileAccess.Write);
		}

		public FileWriteStream(TempFile tempFile) : this(tempFile.q()) {
		}

		public override int ReadByte() {
			return -1;
		}

		public override int Read(byte[] buffer, int offset, int count) {
			return -1;
		}

		public override void K(byte[] buffer, int offset, int count) {
			file.Write(buffer, offset, count);
		}

		public override void Flush() {
			file.Dispose();
		}
	}

	/// <summary>Writes through another stream.</summary>
	internal sealed class WriteBufferStream : DataStream {
		private DataStream target;

		public WriteBufferStream(DataStream target) {
			this.target = target;
		}

		public override int ReadByte() {
			return -1;
		}

		public override int Read(byte[] buffer, int offset, int count) {
			return -1;
		}

		public override void K(byte[] buffer, int offset, int count) {
			target.K(buffer, offset, count);
		}

		public override void Flush() {
			target.Flush();
		}
	}
}

namespace nsoftware.Sys.Internal.Public {
	/// <summary>The last Win32 error of a failed system call.</summary>
	internal class CSystemException : System.ComponentModel.Win32Exception {
	}
}
