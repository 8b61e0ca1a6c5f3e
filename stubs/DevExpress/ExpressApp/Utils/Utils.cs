// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Utils), not served by any registry: the
// keyed Boolean lists behind Active/Enabled, enum captions and class captions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Utils
{
	/// <summary>A set of keyed Boolean values whose result is true only while every value is true.</summary>
	public class BoolList
	{
		readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
		public event EventHandler<EventArgs> ResultValueChanged;
		public bool this[string key]
		{
			get { return !items.TryGetValue(key, out bool value) || value; }
			set { SetItemValue(key, value); }
		}
		public void SetItemValue(string key, bool value)
		{
			bool before = ResultValue;
			items[key] = value;
			if(before != ResultValue) ResultValueChanged?.Invoke(this, EventArgs.Empty);
		}
		public void RemoveItem(string key)
		{
			bool before = ResultValue;
			items.Remove(key);
			if(before != ResultValue) ResultValueChanged?.Invoke(this, EventArgs.Empty);
		}
		public bool Contains(string key) { return items.ContainsKey(key); }
		public IEnumerable<string> GetKeys() { return items.Keys.ToList(); }
		/// <summary>
		/// This is always an AND of the values, and an empty list gives true. XAF's BoolList can
		/// also be built with an OR operator or a different default value; this stub has neither.
		/// </summary>
		public bool ResultValue { get { return items.Values.All(v => v); } }
		public static implicit operator bool(BoolList list) { return list.ResultValue; }
		public override string ToString() { return ResultValue.ToString(); }
	}

	/// <summary>Captions of enum values: [XafDisplayName] or [Description], else the name split into words.</summary>
	public class EnumDescriptor
	{
		readonly Type enumType;
		public EnumDescriptor(Type enumType) { this.enumType = enumType; }
		public Type EnumType { get { return enumType; } }
		public Array Values { get { return Enum.GetValues(enumType); } }
		public string GetCaption(object value)
		{
			if(value == null) return string.Empty;
			string name = Enum.GetName(enumType, value);
			if(name == null) return value.ToString();
			FieldInfo field = enumType.GetField(name);
			var display = field.GetCustomAttributes(typeof(XafDisplayNameAttribute), false).Cast<XafDisplayNameAttribute>().FirstOrDefault();
			if(display != null) return display.DisplayName;
			var description = field.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
			if(description != null) return description.Description;
			return CaptionHelper.ConvertCompoundName(name);
		}
		/// <summary>The image named by the value's [ImageName] attribute (no picture is loaded here).</summary>
		public ImageInfo GetImageInfo(object value)
		{
			string name = value == null ? null : Enum.GetName(enumType, value);
			var attr = name == null ? null : enumType.GetField(name).GetCustomAttributes(typeof(DevExpress.Persistent.Base.ImageNameAttribute), false).Cast<DevExpress.Persistent.Base.ImageNameAttribute>().FirstOrDefault();
			return new ImageInfo(attr?.ImageName);
		}
		public object ParseCaption(string caption)
		{
			foreach(object v in Enum.GetValues(enumType))
				if(GetCaption(v) == caption) return v;
			return null;
		}
	}

	public class ImageInfo
	{
		public ImageInfo(string imageName) { ImageName = imageName; }
		public string ImageName { get; }
		public System.Drawing.Image Image { get; set; }
		public bool IsEmpty { get { return string.IsNullOrEmpty(ImageName); } }
	}

	public static partial class CaptionHelper
	{
		public static string ConvertCompoundName(string name)
		{
			return Regex.Replace(name ?? "", "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ").Replace("_", " ");
		}
		/// <summary>The class caption: [XafDisplayName], [DisplayName], [ModelDefault("Caption")], else the class name in words.</summary>
		public static string GetClassCaption(string classFullName)
		{
			ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(classFullName);
			if(info == null) return ConvertCompoundName(classFullName?.Substring(classFullName.LastIndexOf('.') + 1));
			var xaf = info.FindAttribute<XafDisplayNameAttribute>();
			if(xaf != null) return xaf.DisplayName;
			var dn = info.FindAttribute<DisplayNameAttribute>();
			if(dn != null) return dn.DisplayName;
			var md = info.FindAttributes<ModelDefaultAttribute>().FirstOrDefault(a => a.PropertyName == "Caption");
			if(md != null) return md.PropertyValue;
			return ConvertCompoundName(info.Name);
		}
	}
}
