/// <summary>
/// The daily gift: the lottery's draw is free once a day, so on the first menu visit of a day on
/// which the player has not drawn yet the lottery opens.
/// </summary>
public static class DayPage
{
	public static void CheckDayGift()
	{
		if (PlayerData.Instance.GetLotterylastDay() != (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay))
		{
			LotteryPage.Creat();
		}
	}
}
