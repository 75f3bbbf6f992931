using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Words (such as a Recharger's "+N") that move at a set velocity and fade out over their
/// lifetime. The screens re-parent the one INSTANCE.
/// </summary>
public class CyberspaceDefenderWordParticleManager : ParticleManager {
	public static CyberspaceDefenderWordParticleManager INSTANCE = new CyberspaceDefenderWordParticleManager();

	protected class Word {
		public FLabel label;
		public Vector2 velocity;
		public float age;
		public float maxAge;
	}

	protected List<Word> wordList = new List<Word>();

	/// <summary>
	/// The word moves by velocity units a second and is gone after the given seconds.
	/// </summary>
	public void AddWord(float x, float y, string text, float scale, Vector2 velocity, float seconds) {
		Word word = new Word();
		word.label = new FLabel(UIConstants.STYLE.fontNameNormal, text);
		word.label.x = x;
		word.label.y = y;
		word.label.scale = scale;
		word.velocity = velocity;
		word.maxAge = seconds;
		wordList.Add(word);
		AddChild(word.label);
	}

	public override void Update(float seconds) {
		for (int i = wordList.Count - 1; i >= 0; i--) {
			Word word = wordList[i];
			word.age += seconds;
			if (word.age >= word.maxAge) {
				word.label.RemoveFromContainer();
				wordList.RemoveAt(i);
				continue;
			}
			word.label.x += word.velocity.x * seconds;
			word.label.y += word.velocity.y * seconds;
			word.label.alpha = 1 - word.age / word.maxAge;
		}
	}
}
