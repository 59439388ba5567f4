using System;
using WindowsUtility;
using Xunit;

namespace EP.Tests
{
	public class WindowsUtilityTests
	{
		[Fact]
		public void SettingsRoundTripThroughTheRegistry()
		{
			WinUtilEP u = new WinUtilEP("Tests");
			DateTime d = new DateTime(2026, 12, 13, 10, 30, 0);
			u.SetRegValue("Flag", "True");
			u.SetRegValue("Zero", 0);
			u.SetRegValue("When", d.ToString("s"));
			Assert.True(u.GetRegValueBool("Flag"));
			Assert.False(u.GetRegValueBool("Zero"));
			Assert.False(u.GetRegValueBool("Missing"));
			Assert.Equal(d, u.GetRegValueDateTime("When"));
			Assert.Equal(DateTime.MinValue, u.GetRegValueDateTime("Missing"));
		}
	}
}
