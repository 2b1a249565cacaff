// Stand-in for the Unity engine, not Unity itself: the host's side of it, which example/ and the
// tests drive. It builds registered scenes, runs frames (Start, Update, coroutines, OnGUI, clicks
// on objects, Destroy and LoadLevel), takes the left mouse button, and keeps what the GUI drew in
// the last frame and each sound played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Host
{
   // The scene's live objects; prefabs are not among them.
   public static readonly List<GameObject> objects = new List<GameObject>();
   public static readonly List<string> drawn = new List<string>();
   public static readonly List<string> sounds = new List<string>();
   public static bool quit;
   internal static readonly List<GameObject> doomed = new List<GameObject>();
   internal static string level;
   internal static int frame;
   internal static Vector2 mouse;
   internal static Vector2 pressPoint;
   internal static bool held;
   // A press or release that no control or object has taken yet.
   internal static bool pending;
   private static readonly Dictionary<string, Action> itsScenes = new Dictionary<string, Action>();
   private static List<(MonoBehaviour owner, IEnumerator routine, int until)> itsRoutines = new List<(MonoBehaviour, IEnumerator, int)>();

   public static void Register(string theName, Action theBuilder)
   {
     itsScenes[theName] = theBuilder;
   }

   // Takes the object out of the frames until Instantiate copies it.
   public static GameObject Prefab(GameObject theObject)
   {
     objects.Remove(theObject);
     return theObject;
   }

   // Screen points are pixels from the top left; the next frame hands a press or release to the
   // GUI, then to the object under the mouse.
   public static void Press(float x, float y)
   {
     mouse = pressPoint = new Vector2(x, y);
     held = pending = true;
     GUI.sliding = null;
   }

   public static void Move(float x, float y)
   {
     mouse = new Vector2(x, y);
   }

   public static void Release()
   {
     held = false;
     pending = true;
   }

   /// <summary>
   /// The camera looks at the world origin and shows 6 units of the screen's height.
   /// </summary>
   public static Vector2 ScreenPoint(Vector3 thePosition)
   {
     float theScale = Screen.height / 6F;
     return new Vector2(Screen.width / 2F + thePosition.x * theScale, Screen.height / 2F - thePosition.y * theScale);
   }

   public static void Frame()
   {
     frame++;
     List<MonoBehaviour> theBehaviours = Behaviours();
     foreach (MonoBehaviour theBehaviour in theBehaviours)
       if (!theBehaviour.started)
       {
         theBehaviour.started = true;
         theBehaviour.Call("Start");
       }
     foreach (MonoBehaviour theBehaviour in theBehaviours) theBehaviour.Call("Update");
     // A routine resumes once its wait is over; one that an object's destruction stopped is dropped.
     var theRoutines = itsRoutines;
     itsRoutines = new List<(MonoBehaviour, IEnumerator, int)>();
     foreach (var theRoutine in theRoutines.Where(r => r.owner))
       if (theRoutine.until <= frame) Resume(theRoutine.owner, theRoutine.routine);
       else itsRoutines.Add(theRoutine);
     // OnGUI runs once for the frame's mouse event, if any, then once more to draw the frame.
     bool isEvent = pending;
     DrawGui(theBehaviours);
     // A press that no control took goes to the object within 0.25 units of it.
     if (pending && held)
       theBehaviours.Find(b => b.Has("OnMouseDown") && Near(b.transform.position))?.Call("OnMouseDown");
     pending = false;
     if (isEvent) DrawGui(theBehaviours);
     foreach (GameObject theObject in doomed) Kill(theObject);
     doomed.Clear();
     if (level == null) return;
     foreach (GameObject theObject in objects.ToList()) Kill(theObject);
     itsRoutines.Clear();
     string theLevel = level;
     level = null;
     itsScenes[theLevel]();
     foreach (MonoBehaviour theBehaviour in Behaviours()) theBehaviour.Call("Awake");
   }

   // Runs the routine to its next yield: null waits a frame, WaitForSeconds that much game time.
   internal static void Resume(MonoBehaviour theOwner, IEnumerator theRoutine)
   {
     if (!theRoutine.MoveNext()) return;
     WaitForSeconds theWait = theRoutine.Current as WaitForSeconds;
     itsRoutines.Add((theOwner, theRoutine, frame + (theWait == null ? 1 : (int)Math.Ceiling(theWait.seconds * 60 - 0.001))));
   }

   private static void DrawGui(List<MonoBehaviour> theBehaviours)
   {
     drawn.Clear();
     foreach (MonoBehaviour theBehaviour in theBehaviours)
     {
       GUI.matrix = Matrix4x4.identity;
       GUI.tooltip = "";
       theBehaviour.Call("OnGUI");
     }
   }

   private static List<MonoBehaviour> Behaviours()
   {
     return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
   }

   private static bool Near(Vector3 thePosition)
   {
     Vector2 thePoint = ScreenPoint(thePosition);
     return Math.Abs(thePoint.x - mouse.x) <= Screen.height / 24F && Math.Abs(thePoint.y - mouse.y) <= Screen.height / 24F;
   }

   private static void Kill(GameObject theObject)
   {
     theObject.destroyed = true;
     theObject.components.ForEach(c => c.destroyed = true);
     objects.Remove(theObject);
   }
}
