/*
 * Choices for item containers: a direction (horizontal or vertical) and an alignment (left or
 * center).
 */
namespace Items.Common
{
	public enum ItemsLayout
	{
		Horizontal,
		Vertical
	}

	public enum ItemsAlignment
	{
		Left,
		Center
	}
}
