// Stand-in for PlayMaker: FSM variables (string, bool, int, float, GameObject, array) and their lookup by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		public string Name { get; set; }

		/// <summary>
		/// Sets the value from its text form in an FSM definition.
		/// </summary>
		internal abstract void SetFromText(string text);

		public override string ToString()
		{
			return Name;
		}
	}

	public class FsmString : NamedVariable
	{
		public string Value { get; set; }

		internal override void SetFromText(string text)
		{
			Value = text;
		}
	}

	public class FsmBool : NamedVariable
	{
		public bool Value { get; set; }

		internal override void SetFromText(string text)
		{
			bool value;
			Value = !string.IsNullOrEmpty(text) && (bool.TryParse(text.Trim(), out value) ? value : text.Trim() == "1");
		}
	}

	public class FsmInt : NamedVariable
	{
		public int Value { get; set; }

		internal override void SetFromText(string text)
		{
			int value;
			Value = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}

	public class FsmFloat : NamedVariable
	{
		public float Value { get; set; }

		internal override void SetFromText(string text)
		{
			float value;
			Value = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value { get; set; }

		/// <summary>
		/// A GameObject cannot be written in a definition: code sets it at run time.
		/// </summary>
		internal override void SetFromText(string text)
		{
		}
	}

	public class FsmArray : NamedVariable
	{
		/// <summary>
		/// The array itself, not a copy: whoever sets it shares it with the FSM.
		/// </summary>
		public string[] stringValues { get; set; }

		/// <summary>
		/// Text form: a JSON array of strings, e.g. ["a","b"].
		/// </summary>
		internal override void SetFromText(string text)
		{
			stringValues = string.IsNullOrEmpty(text) ? null : JsonConvert.DeserializeObject<string[]>(text);
		}
	}

	public class FsmVariables
	{
		private static readonly FsmVariables Globals = new FsmVariables();

		private readonly List<NamedVariable> _variables = new List<NamedVariable>();

		public static FsmVariables GlobalVariables
		{
			get { return Globals; }
		}

		public FsmString GetFsmString(string name)
		{
			return GetOrAdd<FsmString>(name);
		}

		public FsmBool GetFsmBool(string name)
		{
			return GetOrAdd<FsmBool>(name);
		}

		public FsmArray GetFsmArray(string name)
		{
			return GetOrAdd<FsmArray>(name);
		}

		/// <summary>
		/// Null when there is no GameObject variable of that name.
		/// </summary>
		public FsmGameObject FindFsmGameObject(string name)
		{
			return Find(name) as FsmGameObject;
		}

		internal NamedVariable Find(string name)
		{
			for (int i = 0; i < _variables.Count; i++)
			{
				if (_variables[i].Name == name)
				{
					return _variables[i];
				}
			}
			return null;
		}

		internal void Add(NamedVariable variable)
		{
			_variables.Add(variable);
		}

		/// <summary>
		/// The variable of that name and type; one that is not declared is added, so what is
		/// written to it stays in the FSM.
		/// </summary>
		internal NamedVariable GetOrAdd(string name, Type type)
		{
			NamedVariable found = Find(name);
			if (found != null && type.IsInstanceOfType(found))
			{
				return found;
			}
			var variable = (NamedVariable)Activator.CreateInstance(type);
			variable.Name = name;
			if (found == null)
			{
				Add(variable);
			}
			else
			{
				Debug.LogWarning("FSM variable " + name + " is a " + found.GetType().Name + ", not a " + type.Name);
			}
			return variable;
		}

		private T GetOrAdd<T>(string name) where T : NamedVariable
		{
			return (T)GetOrAdd(name, typeof(T));
		}
	}
}
