// Stand-in for Unity's UI Text: it holds its text and colour; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}
