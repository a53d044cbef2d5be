// Stand-in for Unity's UI package (not Unity's code): Text, Image, GridLayoutGroup, and a Button
// whose onClick names a target component and method that a tap on the button calls.
namespace UnityEngine.UI
{
	public sealed class Text : Behaviour
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public int resizeTextMaxSize = 40;
		public Color color = Color.white;
	}

	public sealed class Image : Behaviour
	{
		public Sprite sprite;
	}

	public sealed class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize;
	}

	public sealed class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public sealed class ButtonClickedEvent
		{
			public Component target;
			public string method;

			public void Invoke()
			{
				if (target != null) Engine.Call(target, method);
			}
		}
	}
}
