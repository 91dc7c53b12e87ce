using System;
using System.Collections.Generic;

/// <summary>
/// One shared instance per type, made on first use; Initiate runs once when it is made.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public bool Ready { get; protected set; }

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
				Singleton.Register(() => instance = null);
				Singleton<T> s = instance as Singleton<T>;
				if (s != null)
					s.Ready = s.Initiate();
			}
			return instance;
		}
	}

	public virtual bool Initiate()
	{
		return true;
	}
}

/// <summary>
/// Forgets every singleton made so far, as a fresh start of the program does.
/// </summary>
public static class Singleton
{
	private static List<Action> releases = new List<Action>();

	internal static void Register(Action release)
	{
		releases.Add(release);
	}

	public static void ReleaseAll()
	{
		foreach (Action release in releases)
			release();
		releases.Clear();
	}
}
