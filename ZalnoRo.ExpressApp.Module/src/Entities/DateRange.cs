/*
 * A plain, non-persistent pair of dates; the constructor does not check that the start comes
 * before the end.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Entities {

    public class DateRange {

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        
        public DateRange(DateTime startDate, DateTime endDate) {
            StartDate = startDate;
            EndDate = endDate;
        }
    }
}
