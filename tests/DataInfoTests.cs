/*
 * Checks that DataInfo raises PropertyChanged once per assignment, carrying each property's own
 * name. It also checks that a subscriber's exception neither skips later subscribers nor loses the
 * stored value.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace ModbusRTU.Tests
{
    public class DataInfoTests
    {
        [Fact]
        public void ValueAndFlagsRaisePropertyChangedWithTheirNames()
        {
            DataInfo row = new DataInfo();
            List<string> names = new List<string>();
            row.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            row.Value = 5;
            row.IsSelect = true;
            row.IsUpdateShow = true;
            row.IsSetShow = true;

            // The comparison is ordered, so it also requires exactly one event per setter call, in
            // assignment order.
            Assert.Equal(new[] { "Value", "IsSelect", "IsUpdateShow", "IsSetShow" }, names);
        }

        [Fact]
        public void ThrowingSubscriberStopsNeitherLaterSubscribersNorTheSetter()
        {
            DataInfo row = new DataInfo();
            List<string> names = new List<string>();
            // The throwing handler is registered first, so the test fails if raising the event
            // stops at the first exception.
            row.PropertyChanged += (s, e) => { throw new InvalidOperationException(); };
            row.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            row.Value = 7;

            Assert.Equal(7, row.Value);
            Assert.Equal(new[] { "Value" }, names);
        }
    }
}
