/*
 * Tests a SmartCard performer on a running page. The constructor puts the card on a new page, runs
 * that page and finds the running instance by its ID. It then records the ID of every event the
 * card fires in fired, and resets the card. Each test sets GEMCORE_CARD to choose the card the
 * reader sees, calls methods by number through Run, and reads or writes properties by index. It
 * then pumps the message loop until the expected event arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CyvoLix;
using WelriRia;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The smart card performer on the stand-in reader (stubs/w32gcr40): $GEMCORE_CARD is the card
	/// in the reader, "code@address:units". A full card (21064 units) is worth 30 with the default
	/// settings.
	/// </summary>
	public class WelriRiaTests : ProgramTest
	{
		/// <summary>
		/// Event IDs in the order they fired; the tests look for 200 to 203 in it.
		/// </summary>
		readonly List<int> fired = new List<int>();
		readonly EPForm page;
		readonly SmartCard card;

		/// <summary>
		/// Property and method indexes of the performer, passed to Set, Get and Run.
		/// </summary>
		const int P_Period = 3, P_TimePrice = 4, P_UsePrice = 5, P_MinValue = 6, P_LowValue = 7, P_CurValue = 8,
			P_TotalValue = 9, P_CurrCode = 12, P_Monitor = 13, P_Settings = 2;
		const int M_Start = 1, M_Pause = 2, M_Resume = 3, M_Stop = 4, M_CountDown = 5, M_Reset = 6;

		/// <summary>
		/// The card put on a page of the program, and the page run.
		/// </summary>
		public WelriRiaTests()
			: base(typeof(SmartCard))
		{
			int id = ((Iepid)NewPage()).ID;
			int cid = Put(typeof(SmartCard)).ID;
			page = f.RunPage(id);
			card = (SmartCard)page.FindComponentByID(cid);
			IPerformer p = card;
			for (int i = 0; i < p.getEventCount(); i++)
			{
				IEvent ev = p.getEventByIndex(i);
				// ev is declared inside the loop, so each handler keeps its own event and records
				// that event's ID.
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(ev.ID); });
			}
			Run(M_Reset);
		}
		public override void Dispose()
		{
			page.Close();
			// Status is read before the cleanup and checked only after it, so a failing check
			// still leaves the card variable cleared.
			string shown = Status;
			base.Dispose();
			Environment.SetEnvironmentVariable("GEMCORE_CARD", null);
			// no error was shown in the program's status bar
			Assert.Equal("", shown);
		}

		void Run(int method)
		{
			ValroRelTests.Run(card, method);
		}
		void Set(int index, object value)
		{
			((IProperties)card).setProperty(index, null, value);
		}
		double Get(int index)
		{
			return clsProperty.ToDouble(((IProperties)card).getProperty(index, null));
		}
		/// <summary>
		/// Gives the message loop 10 ms turns for up to 15 seconds so that the card's polling and
		/// events can run; the final assert fails the test on timeout.
		/// </summary>
		static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(15);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(done());
		}

		[Fact]
		public void StartFindsACardWithTheCardCodeAndStopEndsPolling()
		{
			Environment.SetEnvironmentVariable("GEMCORE_CARD", "1.2.3.4@5:21064");
			Run(M_Start);
			Thread.Sleep(300);
			Application.DoEvents();
			Assert.DoesNotContain(200, fired);

			Environment.SetEnvironmentVariable("GEMCORE_CARD", "11.12.13.14@5:21064");
			Pump(() => fired.Contains(200));
			Assert.Contains(201, fired);
			Assert.Equal(30, Get(P_CurValue), 3);
			Assert.Equal("11.12.13.14", ((IProperties)card).getProperty(P_CurrCode, null));
			Run(M_Stop);
			Assert.Equal("", ((IProperties)card).getProperty(P_CurrCode, null));
		}

		[Fact]
		public void ChargingTakesTheCardDownToNothing()
		{
			Environment.SetEnvironmentVariable("GEMCORE_CARD", "11.12.13.14@5:1300");
			Set(P_MinValue, 1d);
			Set(P_LowValue, 1.5);
			Set(P_UsePrice, 1d);
			Run(M_Start);
			Pump(() => fired.Contains(201));

			Run(M_CountDown);
			Pump(() => fired.Contains(202));
			// UsePrice 1 takes 21064/30 ≈ 702 units, so 1300 - 702 leaves 598.
			Assert.Equal(598, Math.Round(Get(P_CurValue) * 21064 / 30));
			GemPlusCard gem = (GemPlusCard)((IProperties)card).getProperty(P_Settings, null);
			Assert.Equal(Get(P_TotalValue), gem.objConfig.MoneyCollected, 6);

			Set(P_TimePrice, 0.5);
			// At TimePrice 0.5 each tick takes about 351 units, so one tick goes from 598 to 247.
			Pump(() => Math.Round(Get(P_CurValue) * 21064 / 30) == 247);
			Run(M_Pause);
			Thread.Sleep(1500);
			Assert.Equal(247, Math.Round(Get(P_CurValue) * 21064 / 30));
			Run(M_Resume);
			Pump(() => fired.Contains(203));
			Assert.Equal(0, Get(P_CurValue));
			// the last tick of 351 units found 247: the card's 1300 units are collected, no more
			Assert.Equal(1300 * 30 / 21064.0, Get(P_TotalValue), 3);

			Run(M_Reset);
			Assert.Equal(0, Get(P_TotalValue));
		}

		[Fact]
		public void DeviceMonitorReportsTheReadersState()
		{
			Set(P_Monitor, true);
			// Setting Monitor adds the card to the global device monitors, and clearing it removes
			// the card.
			Assert.Contains(card, clsAppGlobals.DeviceMonitors);
			Environment.SetEnvironmentVariable("GEMCORE_CARD", "11.12.13.14@5:100");
			Assert.Equal("OK", card.HealthInfo());
			Environment.SetEnvironmentVariable("GEMCORE_CARD", null);
			Assert.StartsWith("Reader error", card.HealthInfo());
			Set(P_Monitor, false);
			Assert.DoesNotContain(card, clsAppGlobals.DeviceMonitors);
		}
	}
}
