/*
 * Keeps tutorial progress in PlayerPrefs as one JSON object holding the current step number and
 * the list of passed step numbers. The constructor reads and parses it. Setting CurrentStep or
 * calling SetStepPassed rewrites and flushes it, and only SetStepPassed raises ProgressChanged.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using MiniJSON;
using UnityEngine;

namespace SailShips
{
    public class TutorialProgress : ITutorialProgress
    {
        public event EventHandler ProgressChanged;
        
        private const string KEY_TUTORIAL_PROGRESS = "TUTORIAL_PROGRESS";
        
        private TutorialEnums _currentStep;
        
        public TutorialEnums CurrentStep
        {
            get { return _currentStep; }
            // Every assignment saves, even when the value is unchanged.
            set
            {
               
                _currentStep = value;
                Save();
            }
        }  
        
        private List<int> _passedSteps = new List<int>();
        
        public TutorialProgress()
        {
            var json = PlayerPrefs.GetString(KEY_TUTORIAL_PROGRESS, string.Empty);
            // With nothing stored, the value is set through the property, so the Undefined default
            // is written back at once.
            if (string.IsNullOrEmpty(json))
            {
                CurrentStep = TutorialEnums.Undefined;
                return;
            }
            
            var dictionary = FromJson(json);

            if (dictionary.ContainsKey("current"))
            {
                // The field is assigned directly so that loading doesn't save again.
                // Convert.ToInt32 accepts whatever numeric type the JSON parser produced.
                _currentStep = (TutorialEnums) Convert.ToInt32(dictionary["current"]);
            }

            if (dictionary.ContainsKey("passed"))
            {
                _passedSteps.Clear();
                // The JSON array comes back from the parser as a List<object> of numbers.
                foreach (var s in (List<object>) dictionary["passed"])
                {
                    _passedSteps.Add(Convert.ToInt32(s));
                    
                }
            }
        }

        public void UpdateProgress(string data)
        {
        }

        public void SetStepPassed(TutorialEnums step)
        {
            // A step passed twice is stored twice; IsStepPassed still works because it uses
            // Contains.
            _passedSteps.Add((int) step);
            Save();

            ProgressChanged.SafeRaise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears the stored string and sets TutorialSavedStep back to 1 without saving or raising
        /// ProgressChanged. The empty string makes the next constructor start at Undefined.
        /// </summary>
        public void ResetProgress()
        {
            PlayerPrefs.SetString(KEY_TUTORIAL_PROGRESS, string.Empty);
            PlayerPrefs.SetInt("TutorialSavedStep", 1);
            _currentStep = TutorialEnums.Undefined;
            _passedSteps.Clear();
        }

        public bool IsStepPassed(TutorialEnums step)
        {
            return _passedSteps.Contains((int) step);
        }

        private void Save()
        {
            PlayerPrefs.SetString(KEY_TUTORIAL_PROGRESS, ToJson());
            // PlayerPrefs.Save writes the preferences to disk immediately.
            PlayerPrefs.Save();
        }

        private string ToJson()
        {            
            var values = new Dictionary<string, object>();
            values.Add("current", (int) CurrentStep);
            // ToArray makes the serializer write the list as a JSON array.
            values.Add("passed", _passedSteps.ToArray());
            return Json.Serialize(values);
        }

        private Dictionary<string, object> FromJson(string json)
        {         
            return Json.Deserialize(json) as Dictionary<string, object>;
        }
    }
}
