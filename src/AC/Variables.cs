using UnityEngine;

using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace AC
{

	/**
	 * <summary>Stores global variables (a subclass of GVar) as a component.
	 * Multiple Variables components can be used to store subsets of a game's global variables, in order to perform backup and restore functions on them independently.</summary>
	 */
	[AddComponentMenu("Adventure Creator/Logic/Variables")]
	[HelpURL("https://www.adventurecreator.org/scripting-guide/class_a_c_1_1_variables.html")]
	public class Variables : MonoBehaviour, ITranslatable
	{

		/** A List of GVar instances that represent each variable (Global, Local, or Options) */
		public List<GVar> vars = new List<GVar>();


		protected void Start ()
		{
			if (KickStarter.runtimeLanguages)
			{
				foreach (GVar var in vars)
				{
					var.CreateRuntimeTranslations ();
					var.BackupValue ();
				}
			}

			RememberVariables rememberVariables = GetComponent <RememberVariables>();
			if (rememberVariables && rememberVariables.LoadedData)
			{
				// Already loaded from save game file: don't update
				return;
			}

			foreach (GVar var in vars)
			{
				if (var.updateLinkOnStart)
				{
					var.Download (VariableLocation.Component, this);
				}
				else
				{
					var.Upload (VariableLocation.Component, this);
				}
			}
		}


		/**
		 * <summary>Gets one of the Component's variables, given its ID number.</summary>
		 * <param name = "_id">The variable's ID number</param>
		 * <returns>The variable</returns>
		 */
		public GVar GetVariable (int _id)
		{
			foreach (GVar _var in vars)
			{
				if (_var.id == _id)
				{
					_var.Download (VariableLocation.Component, this);
					return _var;
				}
			}
			return null;
		}


		/**
		 * <summary>Gets one of the Component's variables, given its ID number and type</summary>
		 * <param name = "_id">The variable's ID number</param>
		 * <param name ="_type">The variable's type</param>
		 * <returns>The variable</returns>
		 */
		public GVar GetVariable (int _id, VariableType _type)
		{
			GVar _var = GetVariable (_id);
			if (_var != null && _var.type == _type)
			{
				_var.Download (VariableLocation.Component, this);
				return _var;
			}
			return null;
		}


		/**
		 * <summary>Gets one of the Component's variables, given its name (by label).</summary>
		 * <param name = "_name">The variable's name</param>
		 * <returns>The variable</returns>
		 */
		public GVar GetVariable (string _name)
		{
			foreach (GVar _var in vars)
			{
				if (_var.label == _name)
				{
					_var.Download (VariableLocation.Component, this);
					return _var;
				}
			}
			return null;
		}


		/**
		 * <summary>Gets one of the Component's variables, given its name (by label)</summary>
		 * <param name = "_name">The variable's name</param>
		 * <param name ="_type">The variable's type</param>
		 * <returns>The variable</returns>
		 */
		public GVar GetVariable (string _name, VariableType _type)
		{
			GVar _var = GetVariable (_name);
			if (_var != null && _var.type == _type)
			{
				_var.Download (VariableLocation.Component, this);
				return _var;
			}
			return null;
		}


		/**
		 * <summary>Returns a translatable string from a game asset.</summary>
		 * <param name = "index">The index number of the String, as recorded by SpeechManager</param>
		 * <returns>The translatable string from a game asset</returns>
		 */
		public string GetTranslatableString (int index)
		{
			return vars [index].GetTranslatableString (index);
		}


		/**
		 * <summary>Returns the translation ID of a translatable string.</summary>
		 * <param name = "index">The index number of the String, as recorded by SpeechManager</param>
		 * <returns>The translation ID of the string</returns>
		 */
		public int GetTranslationID (int index)
		{
			return vars [index].GetTranslationID (index);
		}

	}


	/** Data container for each preset of global variable values that can be set at run-time. */
	[System.Serializable]
	public class VarPreset
	{

		/** The unique name of the preset */
		public string label;
		/** The unique ID number of the preset */
		public int ID;
		/** The list of remembered values for each global variable */
		public List<PresetValue> presetValues = new List<PresetValue>();


		/**
		 * The default Constructor.
		 * The values stored in the preset are taken from a set of current global variables.
		 * The preset name and ID number are automatically set, and can be changed in the Editor by the developer, and at run-time
		 */
		public VarPreset (List<GVar> _vars, int[] idArray)
		{
			presetValues = new List<PresetValue>();
			presetValues.Clear ();

			foreach (GVar _var in _vars)
			{
				presetValues.Add (new PresetValue (_var));
			}

			foreach (int idNum in idArray)
			{
				if (ID == idNum)
				{
					ID ++;
				}
			}

			label = "New preset";
		}


		/**
		 * <summary>Updates the list of variable values stored by the Preset, given a list of current Global Variables.</summary>
		 * <param name = "_vars">The list of current global variables</param>
		 */
		public void UpdateCollection (List<GVar> _vars)
		{
			foreach (GVar _var in _vars)
			{
				bool doesExist = false;
				foreach (PresetValue presetValue in presetValues)
				{
					if (presetValue.id == _var.id)
					{
						doesExist = true;
						break;
					}
				}
				if (!doesExist)
				{
					presetValues.Add (new PresetValue (_var));
				}
			}

			for (int i=0; i<presetValues.Count; i++)
			{
				bool doesExist = false;
				foreach (GVar _var in _vars)
				{
					if (presetValues[i].id == _var.id)
					{
						doesExist = true;
						break;
					}
				}
				if (!doesExist)
				{
					presetValues.RemoveAt (i);
					i--;
				}
			}
		}


		/**
		 * <summary>Updates the list of variable values stored by the Preset, if it contains a single value that differs from a given Variable.</summary>
		 * <param name = "_var">The variable, the value of which is to be stored by the Preset if it doesn't already contain it</param>
		 */
		public void UpdateCollection (GVar _var)
		{
			bool doesExist = false;
			foreach (PresetValue presetValue in presetValues)
			{
				if (presetValue.id == _var.id)
				{
					doesExist = true;
					break;
				}
			}
			if (!doesExist)
			{
				presetValues.Add (new PresetValue (_var));
			}
		}


		/**
		 * <summary>Gets one of the preset's stored variable values, given the attached variable.</summary>
		 * <param name = "_var">The variable, the value of which is to be stored by the Preset</param>
		 * <returns>The PresetValue instance, containing the variable's value that's stored by the Preset</returns>
		 */
		public PresetValue GetPresetValue (GVar _var)
		{
			foreach (PresetValue _presetValue in presetValues)
			{
				if (_presetValue.id == _var.id)
				{
					return _presetValue;
				}
			}

			PresetValue newPresetValue = new PresetValue (_var);
			presetValues.Add (newPresetValue);
			return newPresetValue;
		}


		/**
		 * <summary>Gets one of the preset's stored variable values, given the attached variable's ID number.</summary>
		 * <param name = "variableID">The ID number of the variable, the value of which is to be stored by the Preset</param>
		 * <returns>The PresetValue instance, containing the variable's value that's stored by the Preset</returns>
		 */
		public PresetValue GetPresetValue (int variableID)
		{
			foreach (PresetValue _presetValue in presetValues)
			{
				if (_presetValue.id == variableID)
				{
					return _presetValue;
				}
			}

			return null;
		}

	}


	/** Data container for each stored global variable value within a Preset. */
	[System.Serializable]
	public class PresetValue
	{

		/** The unique ID number of the variable */
		public int id;
		/** The value, if the variable is an Integer, Boolean or Inventory type */
		public int val;
		/** The value, if the variable is a float type */
		public float floatVal;
		/** The value, if the variable is a String type */
		public string textVal;
		/** The value, if the variable is a Vector3 type */
		public Vector3 vector3Val;
		/** The value, if the variable is a GameObject type */
		public GameObject gameObjectVal;
		/** The value, if the variable is a UnityObject type */
		public Object objectVal;


		/**
		 * The default Constructor.
		 * The variable's ID number and value are automatically taken from the supplied variable.
		 */
		public PresetValue (GVar _gVar)
		{
			id = _gVar.id;
			val = _gVar.IntegerValue;
			floatVal = _gVar.FloatValue;
			textVal = _gVar.TextValue;
			vector3Val = _gVar.Vector3Value;
			gameObjectVal = _gVar.GameObjectValue;
			objectVal = _gVar.UnityObjectValue;
		}

	}
}
