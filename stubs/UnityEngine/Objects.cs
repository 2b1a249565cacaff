// Stand-in for the Unity engine, not Unity itself: the objects, components and assets that the
// game's scripts call, and no more. Host.cs runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
   public string name;
   internal bool destroyed;

   // A destroyed object tests false, as `if (!itsHost)` and `while (thePrefsInstance)` expect.
   public static implicit operator bool(Object theObject)
   {
     return theObject != null && !theObject.destroyed;
   }

   internal Object Clone()
   {
     return (Object)MemberwiseClone();
   }

   /// <summary>
   /// Copies the object at its position, with its components' field values and their own
   /// materials; the copy wakes at once.
   /// </summary>
   public static Object Instantiate(Object theOriginal)
   {
     GameObject theSource = (GameObject)theOriginal;
     GameObject theCopy = new GameObject(theSource.name + "(Clone)") { tag = theSource.tag };
     theCopy.transform.position = theSource.transform.position;
     foreach (Component theComponent in theSource.components)
       if (!(theComponent is Transform)) theCopy.Attach(theComponent.Copy());
     foreach (Component theComponent in theCopy.components)
       (theComponent as MonoBehaviour)?.Call("Awake");
     return theCopy;
   }

   public static Object Instantiate(Object theOriginal, Vector3 thePosition, Quaternion theRotation)
   {
     GameObject theCopy = (GameObject)Instantiate(theOriginal);
     theCopy.transform.position = thePosition;
     return theCopy;
   }

   /// <summary>
   /// Takes effect at the end of the frame.
   /// </summary>
   public static void Destroy(Object theObject)
   {
     Host.doomed.Add((GameObject)theObject);
   }
}

public class GameObject : Object
{
   public string tag;
   public Transform transform;
   internal readonly List<Component> components = new List<Component>();

   public GameObject(string theName)
   {
     name = theName;
     transform = AddComponent<Transform>();
     Host.objects.Add(this);
   }

   public T GetComponent<T>() where T : Component
   {
     return (T)components.Find(c => c is T);
   }

   public T AddComponent<T>() where T : Component, new()
   {
     return (T)Attach(new T());
   }

   internal Component Attach(Component theComponent)
   {
     theComponent.gameObject = this;
     components.Add(theComponent);
     return theComponent;
   }

   public static GameObject FindWithTag(string theTag)
   {
     return Host.objects.Find(o => o.tag == theTag);
   }
}

public class Component : Object
{
   public GameObject gameObject;

   public Transform transform => gameObject.transform;
   public AudioSource audio => GetComponent<AudioSource>();
   public Renderer renderer => GetComponent<Renderer>();

   public T GetComponent<T>() where T : Component
   {
     return gameObject.GetComponent<T>();
   }

   internal virtual Component Copy()
   {
     return (Component)Clone();
   }
}

public class MonoBehaviour : Component
{
   public bool useGUILayout = true;
   internal bool started;

   /// <summary>
   /// Runs the routine to its first yield at once; Host resumes it in later frames.
   /// </summary>
   public void StartCoroutine(IEnumerator theRoutine)
   {
     Host.Resume(this, theRoutine);
   }

   internal bool Has(string theMethod)
   {
     return GetType().GetMethod(theMethod, Type.EmptyTypes) != null;
   }

   /// <summary>
   /// Calls the script's own Awake, Start, Update, OnGUI or OnMouseDown where it has one; a Start
   /// that yields runs as a coroutine.
   /// </summary>
   internal void Call(string theMethod)
   {
     object theResult = GetType().GetMethod(theMethod, Type.EmptyTypes)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
     if (theResult is IEnumerator theRoutine) StartCoroutine(theRoutine);
   }

   internal override Component Copy()
   {
     MonoBehaviour theCopy = (MonoBehaviour)base.Copy();
     theCopy.started = false;
     return theCopy;
   }
}

/// <summary>
/// Position only: the world position is the parent's position plus localPosition.
/// </summary>
public class Transform : Component, IEnumerable
{
   public Vector3 localPosition;
   private Transform itsParent;
   private readonly List<Transform> itsChildren = new List<Transform>();

   public Vector3 position
   {
     get { return itsParent ? itsParent.position + localPosition : localPosition; }
     set { localPosition = itsParent ? value - itsParent.position : value; }
   }

   // Setting the parent keeps the world position.
   public Transform parent
   {
     get { return itsParent; }
     set
     {
       Vector3 thePosition = position;
       itsParent?.itsChildren.Remove(this);
       itsParent = value;
       value?.itsChildren.Add(this);
       position = thePosition;
     }
   }

   public Transform Find(string theName)
   {
     return itsChildren.Find(c => c.gameObject.name == theName);
   }

   public IEnumerator GetEnumerator()
   {
     return itsChildren.GetEnumerator();
   }
}

public class Renderer : Component
{
   public bool enabled = true;
   public Material material;

   internal override Component Copy()
   {
     Renderer theCopy = (Renderer)base.Copy();
     theCopy.material = (Material)material.Clone();
     return theCopy;
   }
}

public class Material : Object
{
   public Vector2 mainTextureOffset;
}

/// <summary>
/// Plays nothing: each sound is kept in Host.sounds with its clip's name and volume.
/// </summary>
public class AudioSource : Component
{
   public AudioClip clip;
   public float volume = 1;
   public bool loop;
   public bool isPlaying;

   public void PlayOneShot(AudioClip theClip, float theVolumeScale)
   {
     Host.sounds.Add($"PlayOneShot {theClip.name} {theVolumeScale:0.00}");
   }

   public void Play()
   {
     isPlaying = true;
     Host.sounds.Add($"Play {clip.name} {volume:0.00}{(loop ? " looping" : "")}");
   }

   public void Stop()
   {
     isPlaying = false;
     Host.sounds.Add($"Stop {clip.name}");
   }
}

public class AudioClip : Object
{
}

public class Texture2D : Object
{
}

public class TextAsset : Object
{
   public string text;
}
