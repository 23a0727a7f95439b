/*
 * Fills one row of the player score list. The current member's row gets playerColor, and other
 * rows alternate colour by position parity; name, score, position and attack count go to text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;



public partial class ClanWarsPlayerScoreInfo : MonoBehaviour {
	public void Initialize (TeamMemberWarScore _teamMemberWarScore, int _position) {
		if (_teamMemberWarScore.id == Clan.CurrentMember.id) {
			backGoundImage.color = playerColor;
		}
		else if (_position % 2 == 0){
			backGoundImage.color = parColor;
		}
		else {
			backGoundImage.color = noParColor;
		}

		playerName.text = _teamMemberWarScore.member;
		playerName.ArabicFix();

		score.text = _teamMemberWarScore.score.ToString();
		position.text = (_position).ToString();
		numberOfCombats.text = _teamMemberWarScore.attackCount.ToString();
	}
}
