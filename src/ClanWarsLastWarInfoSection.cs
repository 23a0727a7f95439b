/*
 * Fills the past-war result panel from a ClanWarsData record. It finds which side is the player's
 * clan and scales the token rewards for a loss or a draw. It then sets the victory, defeat or draw
 * label and colour, and splits the server's fame and XP totals into a base part and a winning
 * bonus for display.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsLastWarInfoSection : MonoBehaviour
{
	[Header("Users team")]
	[SerializeField]
	private ScoreSection score = null;

	[SerializeField]
	private Text resultText = null;

	[Header("Rewards")]
	[SerializeField]
	private Text bronzeRewardText = null;

	[SerializeField]
	private Text silverRewardText = null;

	[SerializeField]
	private Text goldRewardText = null;

	[Header("Bonus")]
	[SerializeField]
	private Text bonusXpText = null;

	[SerializeField]
	private Text userClanFameEarned = null;

	[SerializeField]
	private Text userClanExpEarned = null;

	[SerializeField]
	private Text currentTotalExp = null;

	[SerializeField]
	private Text currentTotalFame = null;

	[SerializeField]
	private Text currentFameEarned = null;

	[SerializeField]
	private Text currentExpEarned = null;

	[SerializeField]
	private Text currentWinningBonusExpEarned = null;

	[SerializeField]
	private Text currentWinningBonusFameEarned = null;

	[Header("Personalization")]
	[SerializeField]
	private Color winnerColor = Color.white;

	[SerializeField]
	private Color loseColor = Color.white;

	public void Initialize(ClanWarsData _data)
	{
		ClanWarDetails.WarTeamData myTeam = new ClanWarDetails.WarTeamData();
		ClanWarDetails.WarTeamData enemyTeam = new ClanWarDetails.WarTeamData();
		// The player's side is found by matching the first team's id against the current clan;
		// whichever team doesn't match counts as the enemy.
		if (_data.GetTeamData(true).teamId == Clan.Current.teamId)
		{
			myTeam = _data.GetTeamData(true);
			enemyTeam = _data.GetTeamData(false);
		}
		else
		{
			enemyTeam = _data.GetTeamData(true);
			myTeam = _data.GetTeamData(false);
		}
		int bronzeReward = _data.GetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_WOOD);
		int silverReward = _data.GetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_SILVER);
		int goldReward = _data.GetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_GOLD);
		// On a loss or a draw each reward is multiplied by the matching ClanWarsManager factor and
		// rounded up; for example, 7 tokens at a factor of 0.5 becomes ceil(3.5) = 4.
		if (myTeam.warPoints < enemyTeam.warPoints)
		{
			bronzeReward = Mathf.CeilToInt(bronzeReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_LOSS);
			silverReward = Mathf.CeilToInt(silverReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_LOSS);
			goldReward = Mathf.CeilToInt(goldReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_LOSS);
		}
		else if (myTeam.warPoints == enemyTeam.warPoints)
		{
			bronzeReward = Mathf.CeilToInt(bronzeReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_DRAW);
			silverReward = Mathf.CeilToInt(silverReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_DRAW);
			goldReward = Mathf.CeilToInt(goldReward * ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_DRAW);
		}
		bronzeRewardText.text = bronzeReward.ToString();
		silverRewardText.text = silverReward.ToString();
		goldRewardText.text = goldReward.ToString();
		score.InitializePastWarScore(_data);
		// A tie is neither a victory nor a defeat, so it falls to the draw branch below.
		bool isVictory = myTeam.warPoints > enemyTeam.warPoints;
		int drawBonusXp = 0;
		if (isVictory)
		{
			resultText.text = RebornLocalization.Get("_VICTORY");
			resultText.ArabicFix();
			bonusXpText.text = RebornLocalization.Get("VICTORY_BONUS");
			bonusXpText.ArabicFix();
			resultText.color = winnerColor;
		}
		else if (myTeam.warPoints < enemyTeam.warPoints)
		{
			resultText.text = RebornLocalization.Get("_DEFEAT");
			resultText.ArabicFix();
			bonusXpText.text = RebornLocalization.Get("VICTORY_BONUS");
			bonusXpText.ArabicFix();
			resultText.color = loseColor;
		}
		else
		{
			resultText.text = RebornLocalization.Get("_DRAW");
			resultText.ArabicFix();
			bonusXpText.text = RebornLocalization.Get("DRAW_BONUS");
			bonusXpText.ArabicFix();
			resultText.color = loseColor;
			drawBonusXp = DRAW_XP_REWARD;
		}
		int totalFame = _data.serverDetails.fame;
		int baseFame = totalFame;
		int bonusFame = 0;
		int totalXp = _data.serverDetails.xp;
		int baseXp = totalXp;
		int bonusXp = 0;
		if (isVictory)
		{
			// On a victory the server fame is treated as holding a 1.5x multiplier, so the base is
			// the total divided by 1.5, truncated: 150 fame gives base 100 and bonus 50, and 100
			// fame gives base 66 and bonus 34. The victory XP bonus is a flat 50, so 120 XP shows
			// 70 as the base.
			baseFame = (int)(totalFame * 100 / 150f);
			bonusFame = totalFame - baseFame;
			bonusXp = 50;
			baseXp = totalXp - bonusXp;
		}
		// On a draw baseXp still equals totalXp, so the draw bonus is subtracted from the shown
		// earned XP and shown as the bonus instead.
		bonusXp += drawBonusXp;
		userClanFameEarned.text = _data.GetWinningFame().ToString();
		userClanExpEarned.text = _data.GetWinningXP().ToString();
		currentExpEarned.text = (baseXp - drawBonusXp).ToString() + "/" + _data.serverDetails.extraData.maxXP;
		currentFameEarned.text = baseFame + "/" + _data.serverDetails.extraData.maxFame;
		if (bonusXp > 0)
		{
			currentWinningBonusExpEarned.text = $"+{bonusXp}";
		}
		else
		{
			currentWinningBonusExpEarned.text = "0";
		}
		if (bonusFame > 0)
		{
			// The fame bonus is shown as the multiplier, not the amount, and only when a victory
			// gave a positive bonus; 0 total fame shows "0".
			currentWinningBonusFameEarned.text = $"x{1.5f}";
		}
		else
		{
			currentWinningBonusFameEarned.text = "0";
		}
		currentTotalExp.text = $"{totalXp}";
		currentTotalFame.text = $"{totalFame}";
	}
}
