/*
 * Moves an optional slider and an optional scroll bar by 0.2 per click: down for Left and up for
 * Right. For example, 0.5 becomes 0.3 after one Left click.
 */
using UnityEngine;

public class ButtonSliderArrow: MonoBehaviour 
{
	[SerializeField] private LeftRight _leftRight;
	[SerializeField] private UISlider _slider;
	[SerializeField] private UIScrollBar _scrollBar;

	void OnClick()
	{
		switch (_leftRight)
		{
			case LeftRight.Left:
				if (_slider != null)
				{
					_slider.sliderValue -= 0.2f;
				}
				if (_scrollBar != null)
				{
					_scrollBar.scrollValue -= 0.2f;
				}
				break;
			case LeftRight.Right:
				if (_slider != null)
				{
					_slider.sliderValue += 0.2f;
				}
				if (_scrollBar != null)
				{
					_scrollBar.scrollValue += 0.2f;
				}
				break;
		}
		
	}
	
	enum LeftRight {Left, Right};
}
