using System;
using UnityEngine;
using static Host.Make;

namespace Host
{
	/// <summary>The two scenes of the build, made in code: 0 the splash, 1 the game.</summary>
	static class Scenes
	{
		public static void Build(int index, Options options)
		{
			if (index == 0) Splash();
			else new Scene1(options).Build();
		}

		/// <summary>Scene 0: the publisher's jingle; SoundManager and the plug-in objects live on (DontDestroyOnLoad).</summary>
		static void Splash()
		{
			Add<SoundManager>(Obj("SoundManager"), s =>
			{
				s.BGM_Tbl = Clips<SoundManager.BGM>();
				s.SE_Tbl = Clips<SoundManager.SE>();
			});
			Add<top>(Obj("top"));
			Plugin<AdMob>("AdMob");
			Add<touch>(Plugin<AdCrops>("AdCrops").gameObject);
			Plugin<postSNS>("postSNS");
			Plugin<localNotification>("localNotification");
		}

		static T Plugin<T>(string name) where T : Component
		{
			GameObject g = Obj(name);
			g.AddComponent<dontdest>();
			return g.AddComponent<T>();
		}

		static AudioClip[] Clips<T>() where T : struct, Enum
		{
			string[] names = Enum.GetNames(typeof(T));
			AudioClip[] clips = new AudioClip[names.Length];
			for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip(names[i]);
			return clips;
		}
	}
}
