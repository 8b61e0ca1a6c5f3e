// Stand-in for DevExpress XAF (DevExpress.Persistent.Base), not served by any registry: the value
// converter that stores byte arrays gzip-compressed.
using System;
using System.IO;
using System.IO.Compression;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Persistent.Base
{
	public class CompressionConverter : ValueConverter
	{
		public override Type StorageType { get { return typeof(byte[]); } }
		public override object ConvertToStorageType(object value)
		{
			if(!(value is byte[] bytes)) return value;
			using(var output = new MemoryStream())
			{
				using(var zip = new GZipStream(output, CompressionMode.Compress)) zip.Write(bytes, 0, bytes.Length);
				return output.ToArray();
			}
		}
		public override object ConvertFromStorageType(object value)
		{
			if(!(value is byte[] bytes)) return value;
			using(var input = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
			using(var output = new MemoryStream())
			{
				input.CopyTo(output);
				return output.ToArray();
			}
		}
	}
}

namespace DevExpress.Persistent.Base
{
	/// <summary>Stores a Type as its full name.</summary>
	public class TypeToStringConverter : ValueConverter
	{
		public override Type StorageType { get { return typeof(string); } }
		public override object ConvertToStorageType(object value) { return (value as Type)?.FullName; }
		public override object ConvertFromStorageType(object value)
		{
			return value is string name ? DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(name)?.Type : null;
		}
	}

	/// <summary>Shows a Type as its class caption and lists the exported business classes.</summary>
	public class LocalizedClassInfoTypeConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// This stub only turns a Type into its class caption: it offers no standard values and no
		/// ConvertFrom, so text never maps back to a Type. XAF's converter lists the business
		/// classes and converts captions back.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) { return destinationType == typeof(string); }
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string) && value is Type t) return DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(t.FullName);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
