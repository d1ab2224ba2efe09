/*
 * Lists the units a date difference can be measured in, along with DaysWhole and Age.
 */
namespace Telnedex.Core.Extensions;

public enum DateDiffComparisonType
{
    Minutes,
    Hours,
    Seconds,
    Ticks,
    Milliseconds,
    Years,
    Quarters,
    Days,
    Months,
    DaysWhole,
    Age,
}
