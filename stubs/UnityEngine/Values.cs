// Stand-in for the Unity engine, not Unity itself: the values, maths, time, input, screen,
// application and prefs members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
   public static Vector2 zero => default;

   public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
}

public record struct Vector3(float x, float y, float z)
{
   public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

   public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
   public static Quaternion identity => default;
}

public record struct Rect(float x, float y, float width, float height)
{
   internal bool Contains(Vector2 thePoint)
   {
     return x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height;
   }
}

/// <summary>
/// Only the 2D part that GUI uses: a point p goes to (m00 p.x + m01 p.y + m03, m10 p.x + m11 p.y + m13).
/// </summary>
public struct Matrix4x4
{
   public float m00, m01, m03, m10, m11, m13;

   public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1 };

   internal Vector2 Apply(Vector2 p)
   {
     return new Vector2(m00 * p.x + m01 * p.y + m03, m10 * p.x + m11 * p.y + m13);
   }

   internal Vector2 Unapply(Vector2 p)
   {
     float theDeterminant = m00 * m11 - m01 * m10, theX = p.x - m03, theY = p.y - m13;
     return new Vector2((m11 * theX - m01 * theY) / theDeterminant, (m00 * theY - m10 * theX) / theDeterminant);
   }
}

public static class Mathf
{
   public const float Deg2Rad = (float)(Math.PI / 180);

   public static int CeilToInt(float f) => (int)Math.Ceiling(f);
   public static int FloorToInt(float f) => (int)Math.Floor(f);
   public static int RoundToInt(float f) => (int)Math.Round(f);
   public static int Min(int a, int b) => Math.Min(a, b);
   public static float Min(float a, float b) => Math.Min(a, b);
   public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
   public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
   public static float Pow(float f, float p) => (float)Math.Pow(f, p);
   public static float Log(float f, float p) => (float)Math.Log(f, p);
   public static float Cos(float f) => (float)Math.Cos(f);
   public static float Sin(float f) => (float)Math.Sin(f);
}

public static class Random
{
   private static readonly System.Random itsRandom = new System.Random();

   // The upper bound is excluded.
   public static int Range(int min, int max) => itsRandom.Next(min, max);
}

/// <summary>
/// Game time moves 1/60 s a frame.
/// </summary>
public static class Time
{
   public static float time => Host.frame / 60F;
   public static float deltaTime => 1 / 60F;
}

public enum KeyCode
{
   Mouse0 = 323
}

public static class Input
{
   public static bool GetKey(KeyCode theKey) => theKey == KeyCode.Mouse0 && Host.held;
}

public static class Screen
{
   public static int width = 640;
   public static int height = 480;
}

public static class Application
{
   public static bool isEditor;
   public static bool isWebPlayer;

   public static void Quit() => Host.quit = true;

   // The scene is built anew at the end of the frame.
   public static void LoadLevel(string theName) => Host.level = theName;
}

public static class AudioListener
{
   public static float volume = 1;
}

public class WaitForSeconds
{
   internal readonly float seconds;

   public WaitForSeconds(float theSeconds)
   {
     seconds = theSeconds;
   }
}

/// <summary>
/// Keeps its values as key=value lines in a text file, so they survive a restart; the host may
/// point it at another file.
/// </summary>
public static class PlayerPrefs
{
   public static string file = "PlayerPrefs.txt";
   private static string itsLoadedFile;
   private static readonly Dictionary<string, int> itsValues = new Dictionary<string, int>();

   public static int GetInt(string key, int defaultValue)
   {
     Load();
     return itsValues.TryGetValue(key, out int theValue) ? theValue : defaultValue;
   }

   public static void SetInt(string key, int value)
   {
     Load();
     itsValues[key] = value;
     File.WriteAllLines(file, itsValues.Select(p => p.Key + "=" + p.Value));
   }

   private static void Load()
   {
     if (itsLoadedFile == file) return;
     itsLoadedFile = file;
     itsValues.Clear();
     if (!File.Exists(file)) return;
     foreach (string theLine in File.ReadAllLines(file))
     {
       int theSplit = theLine.LastIndexOf('=');
       itsValues[theLine.Substring(0, theSplit)] = int.Parse(theLine.Substring(theSplit + 1));
     }
   }
}
