/*
 * Holds the paging values and filter criteria of an event query as plain settable properties, with
 * no checks or defaults of its own.
 */
using System;
using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// Filters and pages an event query.
    /// </summary>
    public class EventFilterRequest
    {
        public int Limit { get; set; }

        public string Cursor { get; set; }

        public bool TimeSlotMode { get; set; }

        /// <summary>
        /// Both time bounds are nullable, so either one can be left unset.
        /// </summary>
        public DateTimeOffset? FromDateTime { get; set; }

        public DateTimeOffset? UntilDateTime { get; set; }

        /// <summary>
        /// No default is assigned, so this stays null until a caller sets it.
        /// </summary>
        public IEnumerable<string> EventTypeIds { get; set; }

        public string DivisionId { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string PersonNumber { get; set; }

        public string CardNumber { get; set; }

        public string UserName { get; set; }

        public string DeviceName { get; set; }

        public string AreaName { get; set; }
    }
}
