/*
 * One leaderboard row with position, name and score labels. Select tints all three with the
 * _selected colour, and nothing in this class restores the earlier colours.
 */
using UnityEngine;

namespace Survival.Widgets
{
	public class LeaderEntry : MonoBehaviour
	{
		#region Serilize
		[SerializeField] private UILabel _position;
		[SerializeField] private UILabel _nickname;
		[SerializeField] private UILabel _score;
		[SerializeField] private Color _selected;
		#endregion

		#region public
		public void Set(string position, string nickname, string score)
		{
			_position.text = position;
			_nickname.text = nickname;
			_score.text = score;
		}

		public void Select()
		{
			_position.color = _selected;
			_nickname.color = _selected;
			_score.color = _selected;
		}
		#endregion
	}
}
