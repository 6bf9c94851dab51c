/*
 * The two statuses a restore can target: hunger or thirst.
 */
namespace Survival.Widgets.Enums
{
	public enum RestoringType
	{
		Hunger,
		Thirst
	}
}
