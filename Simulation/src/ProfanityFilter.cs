/*
 * Censors chat text against per-language word lists stored as Unity text resources. LoadDictionary
 * needs all three assets to build a character trie of banned words, plus lists of substitutions
 * and ignored characters. Censor lowercases the input, searches the trie from every position, and
 * masks each span it finds in the original text. It returns the input unchanged until a load
 * succeeds, or while the injected settings last reported visibility false.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class ProfanityFilter : IDependencyAware, IWaitForFrameworkDestruction
{
	void IDependencyAware.OnDependenciesInjected()
	{
		this.Dispatcher.AddVisibleListener(new Action<bool>(this.OnVisibilityChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.Dispatcher.RemoveVisibleListener(new Action<bool>(this.OnVisibilityChanged));
	}

	[Inject]
	internal RemoteSettings Dispatcher
	{
		private get
		{
			return this.dispatcher;
		}
		set
		{
			this.dispatcher = value;
		}
	}

	public void LoadDictionary(string language)
	{
		if (language == ResourceStrings.Lookup(-700099581))
		{
			language = ResourceStrings.Lookup(-700079933);
		}
		string text = ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080083) + language;
		TextAsset textAsset = Resources.Load<TextAsset>(text);
		text = ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080098) + language;
		TextAsset textAsset2 = Resources.Load<TextAsset>(text);
		text = ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080125) + language;
		TextAsset textAsset3 = Resources.Load<TextAsset>(text);
		// Without all three assets, filterLoaded is false and Censor passes text through, while
		// any earlier trie is left as it was.
		this.filterLoaded = (textAsset3 != null && textAsset != null && textAsset2 != null);
		if (this.filterLoaded)
		{
			this.BuildFilter(textAsset3, textAsset, textAsset2);
		}
		else
		{
			Utility.Console.Log(ResourceStrings.Lookup(-700080012));
		}
		// This is set whether or not loading succeeded, so it means the attempt finished, not that
		// filtering works.
		this.isReady = true;
	}

	public bool IsReady()
	{
		return this.isReady;
	}

	private void BuildFilter(TextAsset wordsAsset, TextAsset alternativesAsset, TextAsset ignoredAsset)
	{
		this.Reset();
		this.LoadWords(wordsAsset);
		this.LoadAlternatives(alternativesAsset);
		this.LoadIgnoredCharacters(ignoredAsset);
	}

	private void OnVisibilityChanged(bool visible)
	{
		this.SetEnabled(visible);
	}

	private void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	private void Reset()
	{
		this.root = null;
		this.root = new ProfanityNode('r');
		this.originalText = string.Empty;
		this.matchStarts.Clear();
		this.matchEnds.Clear();
		this.alternatives.Clear();
		this.ignoredCharacters.Clear();
	}

	private void LoadWords(TextAsset wordsAsset)
	{
		char[] separator = new char[]
		{
			'\n',
			',',
			'\r'
		};
		// Entries are not trimmed, so a space in an entry becomes a trie node, and Match treats a
		// root ' ' child specially.
		List<string> list = new List<string>(wordsAsset.text.Split(separator, StringSplitOptions.RemoveEmptyEntries));
		this.BuildTree(list);
	}

	private void LoadAlternatives(TextAsset alternativesAsset)
	{
		if (alternativesAsset != null)
		{
			char[] separator = new char[]
			{
				'\n'
			};
			List<string> list = new List<string>(alternativesAsset.text.Split(separator, StringSplitOptions.RemoveEmptyEntries));
			foreach (string str in list)
			{
				// A line holds a key, one separator and a replacement, so "@ a" maps '@' in the
				// text to the trie letter 'a'; shorter lines are skipped.
				if (str.Length >= 3)
				{
					ProfanityAlternative item = new ProfanityAlternative(str[0], str[2]);
					this.alternatives.Add(item);
				}
			}
		}
	}

	private void LoadIgnoredCharacters(TextAsset ignoredAsset)
	{
		if (ignoredAsset != null)
		{
			char[] separator = new char[]
			{
				'\n'
			};
			List<string> list = new List<string>(ignoredAsset.text.Split(separator, StringSplitOptions.RemoveEmptyEntries));
			foreach (string text in list)
			{
				this.ignoredCharacters.Add(text[0]);
			}
		}
	}

	/// <summary>
	/// Walks or extends the trie one character at a time and sets terminator where a word ends.
	/// Adding "bad" and then "ba" shares the nodes b and a, and marks the existing 'a' node.
	/// </summary>
	private void BuildTree(List<string> words)
	{
		foreach (string text in words)
		{
			ProfanityNode profanityNode = this.root;
			for (int i = 0; i < text.Length; i++)
			{
				char charIn = text[i];
				ProfanityNode profanityNode2 = profanityNode.children.Find((ProfanityNode a) => a.ch.Equals(charIn));
				if (profanityNode2 == null)
				{
					if (i == text.Length - 1)
					{
						profanityNode2 = new ProfanityNode(charIn);
						profanityNode2.terminator = true;
						profanityNode.children.Add(profanityNode2);
					}
					else
					{
						profanityNode2 = new ProfanityNode(charIn);
						profanityNode2.terminator = false;
						profanityNode.children.Add(profanityNode2);
					}
				}
				else if (i == text.Length - 1)
				{
					profanityNode2.terminator = true;
				}
				profanityNode = profanityNode2;
			}
		}
	}

	public string Censor(string input)
	{
		if (!this.enabled || !this.filterLoaded)
		{
			return input;
		}
		this.matchStarts.Clear();
		this.matchEnds.Clear();
		this.originalText = input;
		// ApplyMask applies the indices found in this lowercased copy to originalText.
		string text = input.ToLower();
		this.FindMatches(ref text);
		return this.ApplyMask('\0');
	}

	private void FindMatches(ref string input)
	{
		for (int i = 0; i < input.Length; i++)
		{
			this.Match(ref input, i, i, false, this.root, 0);
		}
	}

	/// <summary>
	/// Depth-first search in which index advances through input while node follows the trie. inBad
	/// turns true once a match has begun, and startIndex holds its first index. Every terminator
	/// node reached records startIndex and index as an inclusive span.
	/// </summary>
	private void Match(ref string input, int index, int startIndex, bool inBad, ProfanityNode node, int numStars)
	{
		if (index >= input.Length)
		{
			return;
		}
		char c = input[index];
		List<ProfanityNode> list = new List<ProfanityNode>();
		// Only at index 0, before any match has begun, are a root ' ' child (a word listed with a
		// leading space) and substitutions for c tried.
		if (index == 0 && !inBad)
		{
			ProfanityNode profanityNode = this.root.children.Find((ProfanityNode a) => a.ch.Equals(' '));
			if (profanityNode != null)
			{
				this.Match(ref input, 0, 0, true, profanityNode, numStars);
			}
			List<ProfanityAlternative> list2 = this.alternatives.FindAll((ProfanityAlternative a) => a.key.Equals(c));
			foreach (ProfanityAlternative alternative in list2)
			{
				ProfanityNode profanityNode2 = node.children.Find((ProfanityNode add) => add.ch.Equals(alternative.alt));
				if (profanityNode2 != null)
				{
					list.Add(profanityNode2);
				}
			}
		}
		ProfanityNode profanityNode3 = node.children.Find((ProfanityNode a) => a.ch.Equals(c));
		// A '*' in the text may stand for any child letter, at most twice per search path, so
		// "b*d" can match "bad".
		if (c == '*' && numStars < 2)
		{
			numStars++;
			foreach (ProfanityNode item in node.children)
			{
				list.Add(item);
			}
		}
		// Once a match has begun, ignored characters are skipped on the same node, so with '.'
		// ignored "b.a.d" follows "bad".
		if (this.ignoredCharacters.Contains(c) && inBad)
		{
			this.Match(ref input, index + 1, startIndex, inBad, node, numStars);
		}
		else if (profanityNode3 == null && inBad)
		{
			// A repeat of the previous character with no child of its own stays on the same node,
			// so "baad" follows "bad".
			if (index > 0)
			{
				if (c == input[index - 1])
				{
					if (node.terminator)
					{
						this.matchStarts.Add(startIndex);
						this.matchEnds.Add(index);
					}
					this.Match(ref input, index + 1, startIndex, inBad, node, numStars);
				}
				else
				{
					List<ProfanityAlternative> list3 = this.alternatives.FindAll((ProfanityAlternative a) => a.key.Equals(c));
					foreach (ProfanityAlternative profanityAlternative in list3)
					{
						ProfanityNode profanityNode4 = node.children.Find((ProfanityNode a) => a.ch.Equals(profanityAlternative.alt));
						if (profanityNode4 != null)
						{
							list.Add(profanityNode4);
						}
					}
				}
			}
		}
		else if (profanityNode3 != null)
		{
			list.Add(profanityNode3);
			// If c repeats and the current node already ends a word, that span is recorded and the
			// repeat is also tried as skipped.
			if (index > 0 && c == input[index - 1] && node.terminator)
			{
				this.matchStarts.Add(startIndex);
				this.matchEnds.Add(index);
				this.Match(ref input, index + 1, startIndex, inBad, node, numStars);
			}
		}
		// The first candidate to start a match fixes startIndex, placing it one past a ' ' node so
		// the space is left unmasked.
		foreach (ProfanityNode profanityNode5 in list)
		{
			if (!inBad)
			{
				inBad = true;
				if (profanityNode5.ch == ' ')
				{
					startIndex = index + 1;
				}
				else
				{
					startIndex = index;
				}
			}
			if (profanityNode5.terminator)
			{
				this.matchStarts.Add(startIndex);
				this.matchEnds.Add(index);
			}
			this.Match(ref input, index + 1, startIndex, inBad, profanityNode5, numStars);
		}
	}

	/// <summary>
	/// Overwrites each inclusive span with the same number of fill characters, which keeps the
	/// length so later indices stay valid; start 4 and end 6 give "~~~" at index 4.
	/// </summary>
	private string ApplyMask(char fill)
	{
		string text = this.originalText;
		for (int i = 0; i < this.matchStarts.Count; i++)
		{
			int num = this.matchEnds[i] - this.matchStarts[i] + 1;
			if (num > this.originalText.Length)
			{
				num = this.originalText.Length;
			}
			if (num > 0)
			{
				text = text.Remove(this.matchStarts[i], num);
				string value;
				if (fill == '\0')
				{
					value = new string('~', num);
				}
				else
				{
					value = new string(fill, num);
				}
				text = text.Insert(this.matchStarts[i], value);
			}
		}
		if (fill == '\0')
		{
			text = text.Replace(ResourceStrings.Lookup(-700080064), string.Empty);
		}
		return text;
	}

	private ProfanityNode root;

	private string originalText;

	private bool filterLoaded;

	private bool isReady;

	private RemoteSettings dispatcher;

	private readonly List<int> matchStarts = new List<int>();

	private readonly List<int> matchEnds = new List<int>();

	private readonly List<ProfanityAlternative> alternatives = new List<ProfanityAlternative>();

	private readonly List<char> ignoredCharacters = new List<char>();

	private bool enabled = true;
}
