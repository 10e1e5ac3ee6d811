/*
 * Checks an InputField against a regex built from RequiredPattern. It shows the child object named
 * "Incorrect" whenever the text does not match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

namespace UTNotifications
{
    [RequireComponent(typeof(InputField))]
    public class ValidatedInputField : MonoBehaviour
    {
        public string RequiredPattern;

        private Regex regex;
        private InputField inputField;
        private GameObject incorrect;

        public bool IsValid()
        {
            // IsMatch accepts a match anywhere in the text unless the pattern is anchored with ^
            // and $.
            return regex.IsMatch(inputField.text);
        }

        public string text
        {
            get
            {
                return inputField.text;
            }
            set
            {
                inputField.text = value;
            }
        }

        void Awake()
        {
            // The regex is built once in Awake, so changing RequiredPattern later has no effect.
            regex = new Regex(RequiredPattern);
            inputField = GetComponent<InputField>();
            incorrect = transform.Find("Incorrect").gameObject;

            inputField.onValueChanged.AddListener(OnValueChanged);
        }

        void Start()
        {
            // Runs the check once at Start, so the marker reflects text set before any edit, such
            // as a restored value.
            OnValueChanged(inputField.text);
        }

        void OnValueChanged(string value)
        {
            incorrect.SetActive(!IsValid());
        }
    }
}
