/*
 * Checks CParamUnitMgr's unit conversions and symbols once MobileHost.Start has loaded the unit
 * table from param_unit.csv.
 */
using System;
using UserSoftware;
using Xunit;

namespace Mobile.Tests
{
    public class CParamUnitMgrTests
    {
        [Fact]
        public void Converts_SI_values_to_the_user_units_with_their_symbols()
        {
            MobileHost.Start();
            CParamUnitMgr units = CParamUnitMgr.Instance;

            // 10 m/s × 3.6 = 36 km/h, compared to 6 decimal places.
            Assert.Equal(36.0, units.ConvertValue(10, ID_PARAM_UNIT.METRES_PER_SECOND, ID_PARAM_UNIT.KILOMETRES_PER_HOUR), 6);
            // 10000 m / 1609.344 ≈ 6.2137 miles, compared to 4 places.
            Assert.Equal(6.2137, units.ConvertValue(10000, ID_PARAM_UNIT.METRES, ID_PARAM_UNIT.MILES), 4);
            // 20 °C × 9/5 + 32 = 68 °F.
            Assert.Equal(68.0, units.ConvertValue(20, ID_PARAM_UNIT.DEGREES_CELSIUS, ID_PARAM_UNIT.DEGREES_FAHRENHEIT), 6);
            // Kilograms to pounds and back must return the starting 70.
            Assert.Equal(70.0, units.ConvertValue(units.ConvertValue(70, ID_PARAM_UNIT.KILOGRAMS, ID_PARAM_UNIT.POUNDS), ID_PARAM_UNIT.POUNDS, ID_PARAM_UNIT.KILOGRAMS), 6);
            // Converting to NONE must leave the value as it is.
            Assert.Equal(5.0, units.ConvertValue(5, ID_PARAM_UNIT.WATTS, ID_PARAM_UNIT.NONE));
            Assert.Equal("km/h", units.GetSymbol_Translated(ID_PARAM_UNIT.KILOMETRES_PER_HOUR));
        }

        [Fact]
        public void A_conversion_it_does_not_know_throws()
        {
            MobileHost.Start();

            // Assert.Throws needs exactly Exception here, not a subclass.
            Assert.Throws<Exception>(() => CParamUnitMgr.Instance.ConvertValue(1, ID_PARAM_UNIT.WATTS, ID_PARAM_UNIT.KILOGRAMS));
        }
    }
}
