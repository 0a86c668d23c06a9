// Stand-in for the Unity engine's UI (not the engine): the elements that the scripts of src/ call.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color;
	}

	public class Image : Graphic { }

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Button : Behaviour { }
}
