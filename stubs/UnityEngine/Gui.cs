// Stand-in for the Unity engine, not Unity itself: the immediate-mode GUI calls that the game's
// scripts make. Each draws into Host.drawn with its rect on screen, as GUI.matrix puts it there,
// and a control answers the mouse event of the frame that Host hands it.
using System.Linq;

namespace UnityEngine;

public class GUIStyle
{
   public string name;
}

public class GUIContent
{
   public string text;
   public string tooltip;

   public GUIContent(string theText, string theTooltip)
   {
     text = theText;
     tooltip = theTooltip;
   }
}

public static class GUI
{
   public static Matrix4x4 matrix = Matrix4x4.identity;
   public static string tooltip = "";
   // The slider that the held button drags.
   internal static Rect? sliding;

   public static void DrawTexture(Rect position, Texture2D image)
   {
     Draw("texture " + image.name, position);
   }

   public static void Label(Rect position, string text, GUIStyle style)
   {
     Draw("label " + style.name + " \"" + text + "\"", position);
   }

   public static void Label(Rect position, GUIContent content)
   {
     if (position.Contains(matrix.Unapply(Host.mouse))) tooltip = content.tooltip;
     Draw("label \"" + content.text + "\"", position);
   }

   // True for a release inside the rect after a press inside it.
   public static bool Button(Rect position, string text, GUIStyle style)
   {
     Draw("button " + style.name, position);
     return Take(position) && !Host.held;
   }

   public static int SelectionGrid(Rect position, int selected, Texture2D[] images, int xCount, GUIStyle style)
   {
     Draw("grid " + style.name + " [" + string.Join(" ", images.Select(i => i.name)) + "] selected " + selected, position);
     if (Take(position) && !Host.held)
     {
       Vector2 thePoint = matrix.Unapply(Host.mouse);
       int theRows = (images.Length + xCount - 1) / xCount;
       int theColumn = (int)((thePoint.x - position.x) * xCount / position.width);
       int theRow = (int)((thePoint.y - position.y) * theRows / position.height);
       if (theRow * xCount + theColumn < images.Length) selected = theRow * xCount + theColumn;
     }
     return selected;
   }

   // Follows the mouse's x while the button is held after a press inside it.
   public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
   {
     if (Take(position) && Host.held) sliding = position;
     if (Host.held && sliding == position)
       value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((matrix.Unapply(Host.mouse).x - position.x) / position.width);
     Draw($"slider {slider.name} {value:0.#}", position);
     return value;
   }

   /// <summary>
   /// Takes the frame's press or release for the control in this rect, where the press fell
   /// inside it and the mouse still is; no other control or object gets it then.
   /// </summary>
   private static bool Take(Rect position)
   {
     if (!Host.pending || !position.Contains(matrix.Unapply(Host.pressPoint)) || !position.Contains(matrix.Unapply(Host.mouse)))
       return false;
     Host.pending = false;
     return true;
   }

   private static void Draw(string theWhat, Rect position)
   {
     Vector2 theTopLeft = matrix.Apply(new Vector2(position.x, position.y));
     Vector2 theBottomRight = matrix.Apply(new Vector2(position.x + position.width, position.y + position.height));
     Host.drawn.Add($"{theWhat} at {theTopLeft.x:0},{theTopLeft.y:0} {theBottomRight.x - theTopLeft.x:0}x{theBottomRight.y - theTopLeft.y:0}");
   }
}
