/*
 * Replaces the text of the UILabel on the same object with a localised string and can adjust
 * layout to fit the new text. The lookup key comes, in order of preference, from a build-type
 * entry in customKeys, then wordKey, then the label's current text, then the object name. After
 * the text is set, the label can be shrunk to a width limit, and other objects can be stretched
 * along x by how much the label width changed since the first localisation. Original scales and
 * width are captured on first use, and every later resize starts from them.
 */
using UnityEngine;
using System.Collections.Generic;

using Tortavel.ToolKit;

using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.Localisation
{
	public class LocaliseLabel : MonoBehaviour
	{
		public bool localiseOnStart;
		public bool localiseAutomatically = true;
		public LocalisationPages page = LocalisationPages.General;
		public string wordKey;
		/// <summary>
		/// When not empty, this replaces any lookup result that contains the "{missing_" marker.
		/// </summary>
		public string customLocalisationMissingString = string.Empty;

		public BPLocaliseBuildTypeSpecificKey[] customKeys;

		public GameObject resizeGameObject;
		public GameObject[] resizeGameObjects;

		public bool fitIntoWidth;
		public bool resizeObjects;
		public bool resizeGameObjectBothWay;
		public int widthToFitInto;

		// Private

		private UILabel label;
		
		/// <summary>
		/// Original scales indexed in resize order: resizeGameObjects entries first, then
		/// resizeGameObject.
		/// </summary>
		private List<Vector3> originalResizeObjectsScale = new List<Vector3>();
		/// <summary>
		/// Width of the label before its first localised text. A value of 0 also means it has not
		/// been captured yet.
		/// </summary>
		private float originalLabelWidth;
		private Vector3 originalLabelScale;

        private void Start()
        {
            // Localize on start
            if (localiseOnStart)
                Localize(LocalisationManager.Instance);
        }

        // Helpers
        private string finalWordKey
        {
            get
            {
                string _key = wordKey;
                // When several entries match the current build type, the last one wins.
                if (customKeys != null && customKeys.Length > 0)
                {
                    foreach (BPLocaliseBuildTypeSpecificKey buildTypeKey in customKeys)
                    {
                        if (buildTypeKey.buildType == GlobalSettings.Instance.BuildType)
                        {
                            _key = buildTypeKey.customKey;
                        }
                    }
                }
                return _key;
            }
            set
            {
                // Writes only the base key, so a matching build-type key still takes precedence on
                // the next read.
                wordKey = value;
            }
        }

		public void Localize(LocalisationManager localisationManager)
		{
			// With automatic localisation off, only the overload called with forceLocalisation
			// true changes the text.
			if (!localiseAutomatically)
				return;

			Localize(localisationManager, true);
		}
		
		public void Localize(LocalisationManager localisationManager, bool forceLocalisation)
		{
			// Do nothing
			if (!forceLocalisation)
				return;
			
			// Get a UILabel.
			UILabel localisedLabel = GetComponent<UILabel>();
			
			// Use the label text as the key if no key was set
			if (string.IsNullOrEmpty(finalWordKey) && (localisedLabel) != null)
			{
				// The label text is stored in wordKey, so later calls reuse that key instead of
				// reading the localised text now in the label.
				finalWordKey = localisedLabel.text;
			}
			
			// If we still don't have a key - use the object name
			string value = (!string.IsNullOrEmpty(finalWordKey)) ? localisationManager.Get(finalWordKey, page) : localisationManager.Get(name, page);
			
			if (localisedLabel != null)
			{
				// The scale before the first localisation is the one every fit starts from.
				if (label == null)
					originalLabelScale = localisedLabel.transform.localScale;

				// Captured once. A label whose width really is 0 is measured again on every call.
				if (originalLabelWidth == 0)
					originalLabelWidth = GetLabelWidth(localisedLabel);

				// UpdateLocalisationText reads this stored label, so one of the Localize overloads
				// must run before it.
				label = localisedLabel;

				UpdateLocalisationText(value);
			}
			else
			{
				ZedLogger.Log("UILabel not found.", LoggerContext.General);
			}
		}
		
		public void UpdateLocalisationText(string newText)
		{
			if (customLocalisationMissingString.Length > 0 && newText.Contains("{missing_"))
				newText = customLocalisationMissingString;

			label.text = newText;

			
			// The new width is measured before fitting, because fitting changes the scale, not the
			// label width.
			float newWidth = GetLabelWidth(label);
			
			if (fitIntoWidth)
				FitLabelIntoLineWidth(label);
			
			// Objects grow by the width change since the first localisation. For example, a width
			// going from 200 to 260 adds 60 to each original x scale.
			if (resizeObjects)
				ResizeGameObjects(originalLabelWidth, newWidth);
		}
		
		private void FitLabelIntoLineWidth(UILabel label)
		{
			float width = GetLabelWidth(label);
			
			// A limit of 0 disables fitting. E.g. width 300 into 240 gives 0.8 of the original scale;
			// a text that fits gets the original scale back.
			label.transform.localScale = originalLabelScale;
			if (width > widthToFitInto && widthToFitInto > 0)
			{
				float widthRatio = widthToFitInto/width;
				label.transform.localScale = originalLabelScale * widthRatio;
			}
		}
		
		private void ResizeGameObjects(float oldWidth, float newWidth)
		{
			Vector3 scaleVector;
			float widthDiff = newWidth-oldWidth;
			
			// When the text gets narrower, objects are left as they are unless
			// resizeGameObjectBothWay is set.
			if (widthDiff < 0 && !resizeGameObjectBothWay)
				return;
			
			int i = 0;
			foreach (GameObject go in resizeGameObjects)
			{
				scaleVector = go.transform.localScale;
				Vector3 iniScale = GetOriginalScaleForGameObject(i, go);
				// Only x changes, and always from the stored original, so repeated calls do not
				// add up. An original x of 100 with a difference of 60 gives 160 every time.
				scaleVector.x = iniScale.x+widthDiff;
				go.transform.localScale = scaleVector;
				i++;
			}
			
			if (resizeGameObject != null)
			{
				scaleVector = resizeGameObject.transform.localScale;
				// resizeGameObject takes the slot right after the array entries.
				scaleVector.x = GetOriginalScaleForGameObject(i, resizeGameObject).x + widthDiff;
				resizeGameObject.transform.localScale = scaleVector;
				i++;
			}
		}
		
		// UI LABEL Only (for now)
		private float GetLabelWidth(UILabel label)
		{
			return label.width;
		}
		
		/****************************************************************************
		 *Original GameObject Helpers
		 ****************************************************************************/
		private Vector3 GetOriginalScaleForGameObject(int objectIndex, GameObject go)
		{
			// The first request for an index stores the object's scale at that moment, and later
			// requests return the stored value. Indexes are requested in order, so a new index
			// equals Count.
			if (originalResizeObjectsScale.Count <= objectIndex)
			{
				originalResizeObjectsScale.Add(go.transform.localScale);
				return originalResizeObjectsScale[objectIndex];
			}
			else
			{
				return originalResizeObjectsScale[objectIndex];
			}
		}
	}
}
