/*
 * Schedule kinds whose members get implicit values zero to three in declared order.
 */
namespace EPStandardControls
{
	public enum enmScheduleType
	{
		Interval,
		Daily,
		Weekly,
		Monthly
	}
}
