/*
 * Lists the kitchen foods; MH1Controller indexes its sprite arrays by these values.
 */
namespace Belsadex.Bravetor.Lessons.MH
{
	public enum KitchenFood
	{
		Broccoli, Carrot, Chicken, Fish, Meat, Mushroom, Pepper, Potato, Shrimp, Tomato
	}
}
