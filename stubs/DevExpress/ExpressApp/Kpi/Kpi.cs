// Stand-in for DevExpress XAF KPI (DevExpress.ExpressApp.Kpi), not served by any registry: named
// date ranges in a static repository (the standard ones plus those modules register), and the
// stored KPI definitions, instances and scorecards. A KPI's current value is its expression
// evaluated over the target objects in its range.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Kpi
{
	public enum DateBase { Now, Today, BeginOfWeek, EndOfWeek, BeginOfMonth, EndOfMonth, BeginOfQuarter, EndOfQuarter, BeginOfYear, EndOfYear }
	public enum TimeIntervalType { Day, Week, Month, Quarter, Year }
	public enum Direction { Rise, Fall }

	public interface IDateRange
	{
		string Name { get; }
		DateTime StartPoint { get; }
		DateTime EndPoint { get; }
	}

	/// <summary>A point in time: a base date moved by a number of intervals.</summary>
	public class RangePoint
	{
		public RangePoint(DateBase dateBase) : this(dateBase, 0, TimeIntervalType.Day) { }
		public RangePoint(DateBase dateBase, int offset, TimeIntervalType offsetType) { DateBase = dateBase; Offset = offset; OffsetType = offsetType; }
		public DateBase DateBase { get; }
		public int Offset { get; }
		public TimeIntervalType OffsetType { get; }
		public DateTime GetValue(DateTime now)
		{
			DateTime today = now.Date;
			// The base moves first, then the boundary is taken, so "end of month a year ago" is the last day of that month.
			DateTime moved = Shift(today, OffsetType, Offset);
			switch(DateBase)
			{
				case DateBase.Now: return Shift(now, OffsetType, Offset);
				case DateBase.Today: return moved;
				case DateBase.BeginOfWeek: return moved.AddDays(-(int)moved.DayOfWeek);
				case DateBase.EndOfWeek: return moved.AddDays(7 - (int)moved.DayOfWeek).AddTicks(-1);
				case DateBase.BeginOfMonth: return new DateTime(moved.Year, moved.Month, 1);
				case DateBase.EndOfMonth: return new DateTime(moved.Year, moved.Month, 1).AddMonths(1).AddTicks(-1);
				case DateBase.BeginOfQuarter: return new DateTime(moved.Year, (moved.Month - 1) / 3 * 3 + 1, 1);
				case DateBase.EndOfQuarter: return new DateTime(moved.Year, (moved.Month - 1) / 3 * 3 + 1, 1).AddMonths(3).AddTicks(-1);
				case DateBase.BeginOfYear: return new DateTime(moved.Year, 1, 1);
				default: return new DateTime(moved.Year, 1, 1).AddYears(1).AddTicks(-1);
			}
		}
		static DateTime Shift(DateTime date, TimeIntervalType type, int offset)
		{
			switch(type)
			{
				case TimeIntervalType.Day: return date.AddDays(offset);
				case TimeIntervalType.Week: return date.AddDays(7 * offset);
				case TimeIntervalType.Month: return date.AddMonths(offset);
				case TimeIntervalType.Quarter: return date.AddMonths(3 * offset);
				default: return date.AddYears(offset);
			}
		}
	}

	public class DateRange : IDateRange
	{
		public DateRange(string name, RangePoint start, RangePoint end) { Name = name; Start = start; End = end; }
		public string Name { get; }
		public RangePoint Start { get; }
		public RangePoint End { get; }
		public DateTime StartPoint { get { return Start.GetValue(DateTime.Now); } }
		/// <summary>An end on a day (Today) covers that whole day.</summary>
		public DateTime EndPoint
		{
			get
			{
				DateTime v = End.GetValue(DateTime.Now);
				return End.DateBase == DateBase.Today ? v.AddDays(1).AddTicks(-1) : v;
			}
		}
		public override string ToString() { return Name; }
	}

	public static class DateRangeRepository
	{
		static readonly List<IDateRange> ranges = new List<IDateRange>
		{
			new DateRange("Today", new RangePoint(DateBase.Today), new RangePoint(DateBase.Today)),
			new DateRange("DayYearAgo", new RangePoint(DateBase.Today, -1, TimeIntervalType.Year), new RangePoint(DateBase.Today, -1, TimeIntervalType.Year)),
			new DateRange("ThisWeekToDate", new RangePoint(DateBase.BeginOfWeek), new RangePoint(DateBase.Today)),
			new DateRange("LastWeekToDate", new RangePoint(DateBase.BeginOfWeek, -1, TimeIntervalType.Week), new RangePoint(DateBase.Today, -1, TimeIntervalType.Week)),
			new DateRange("ThisMonthToDate", new RangePoint(DateBase.BeginOfMonth), new RangePoint(DateBase.Today)),
			new DateRange("LastMonthToDate", new RangePoint(DateBase.BeginOfMonth, -1, TimeIntervalType.Month), new RangePoint(DateBase.Today, -1, TimeIntervalType.Month)),
			new DateRange("ThisYearToDate", new RangePoint(DateBase.BeginOfYear), new RangePoint(DateBase.Today)),
			new DateRange("LastYearToDate", new RangePoint(DateBase.BeginOfYear, -1, TimeIntervalType.Year), new RangePoint(DateBase.Today, -1, TimeIntervalType.Year)),
		};
		public static IEnumerable<IDateRange> Ranges { get { return ranges; } }
		/// <summary>Adds the range, replacing one of the same name.</summary>
		public static void RegisterRange(IDateRange range)
		{
			ranges.RemoveAll(r => r.Name == range.Name);
			ranges.Add(range);
		}
		public static IDateRange FindRange(string name) { return ranges.FirstOrDefault(r => r.Name == name); }
	}

	public sealed class KpiModule : ModuleBase
	{
		public KpiModule()
		{
			AdditionalExportedTypes.Add(typeof(KpiDefinition));
			AdditionalExportedTypes.Add(typeof(KpiInstance));
			AdditionalExportedTypes.Add(typeof(KpiScorecard));
		}
	}

	public class KpiDefinition : BaseObject
	{
		public KpiDefinition(Session session) : base(session) { }
		string name, criteria, expression, suppressedSeries, targetObjectTypeName, rangeName, rangeToCompareName;
		bool active, compare;
		Direction direction;
		float greenZone, redZone;
		TimeIntervalType measurementFrequency;
		KpiInstance kpiInstance;
		public override void AfterConstruction()
		{
			base.AfterConstruction();
			KpiInstance = new KpiInstance(Session) { KpiDefinition = this };
		}
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Criteria { get { return criteria; } set { SetPropertyValue(nameof(Criteria), ref criteria, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Expression { get { return expression; } set { SetPropertyValue(nameof(Expression), ref expression, value); } }
		public string SuppressedSeries { get { return suppressedSeries; } set { SetPropertyValue(nameof(SuppressedSeries), ref suppressedSeries, value); } }
		public bool Active { get { return active; } set { SetPropertyValue(nameof(Active), ref active, value); } }
		public bool Compare { get { return compare; } set { SetPropertyValue(nameof(Compare), ref compare, value); } }
		public Direction Direction { get { return direction; } set { SetPropertyValue(nameof(Direction), ref direction, value); } }
		public float GreenZone { get { return greenZone; } set { SetPropertyValue(nameof(GreenZone), ref greenZone, value); } }
		public float RedZone { get { return redZone; } set { SetPropertyValue(nameof(RedZone), ref redZone, value); } }
		public TimeIntervalType MeasurementFrequency { get { return measurementFrequency; } set { SetPropertyValue(nameof(MeasurementFrequency), ref measurementFrequency, value); } }
		public string TargetObjectTypeName { get { return targetObjectTypeName; } set { SetPropertyValue(nameof(TargetObjectTypeName), ref targetObjectTypeName, value); } }
		public string RangeName { get { return rangeName; } set { SetPropertyValue(nameof(RangeName), ref rangeName, value); } }
		public string RangeToCompareName { get { return rangeToCompareName; } set { SetPropertyValue(nameof(RangeToCompareName), ref rangeToCompareName, value); } }
		public KpiInstance KpiInstance { get { return kpiInstance; } set { SetPropertyValue(nameof(KpiInstance), ref kpiInstance, value); } }
		[NonPersistent]
		public Type TargetObjectType
		{
			get { return targetObjectTypeName == null ? null : DC.XafTypesInfo.Instance.FindTypeInfo(targetObjectTypeName)?.Type; }
			set { TargetObjectTypeName = value?.FullName; }
		}
		[NonPersistent]
		public IDateRange Range { get { return DateRangeRepository.FindRange(RangeName); } set { RangeName = value?.Name; } }
		[NonPersistent]
		public IDateRange RangeToCompare { get { return DateRangeRepository.FindRange(RangeToCompareName); } set { RangeToCompareName = value?.Name; } }

		/// <summary>The expression over the target objects that fit the criteria, with @RangeStart/@RangeEnd taken from the range.</summary>
		public object Calculate(IDateRange range)
		{
			// Placeholders are filled by position, not by name: once both are turned into '?', the
			// first, third and later odd '?' in the criteria get the range start and the even ones
			// the end. A criteria that names '@RangeEnd' before '@RangeStart' therefore gets the
			// two values swapped in this stub, unlike XAF, which fills each placeholder with its
			// own bound.
			string c = (Criteria ?? "").Replace("'@RangeStart'", "?").Replace("'@RangeEnd'", "?");
			int count = c.Split('?').Length - 1;
			var args = new List<object>();
			for(int i = 0; i < count; i++) args.Add(i % 2 == 0 ? range.StartPoint : range.EndPoint);
			CriteriaOperator criteria = string.IsNullOrEmpty(c) ? null : CriteriaOperator.Parse(c, args.ToArray());
			return Session.Evaluate(TargetObjectType, CriteriaOperator.Parse(Expression), criteria);
		}
	}

	public class KpiInstance : BaseObject
	{
		public KpiInstance(Session session) : base(session) { }
		KpiDefinition kpiDefinition;
		public KpiDefinition KpiDefinition { get { return kpiDefinition; } set { SetPropertyValue(nameof(KpiDefinition), ref kpiDefinition, value); } }
		[Association("KpiScorecard-KpiInstance")]
		public XPCollection<KpiScorecard> Scorecards { get { return GetCollection<KpiScorecard>(nameof(Scorecards)); } }
		public object GetCurrentValue() { return KpiDefinition?.Calculate(KpiDefinition.Range); }
		public override string ToString() { return KpiDefinition?.Name; }
	}

	public class KpiScorecard : BaseObject
	{
		public KpiScorecard(Session session) : base(session) { }
		string name;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		[Association("KpiScorecard-KpiInstance")]
		public XPCollection<KpiInstance> Indicators { get { return GetCollection<KpiInstance>(nameof(Indicators)); } }
	}
}
