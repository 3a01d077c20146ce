/*
 * Holds one letter, either as a string with an index or as a char at grid coordinates, and reports
 * changes to its checked flag through a callback.
 */
using UnityEngine;
using System;
using System.Drawing;

    public class LetterData
    {
        public int X { get; set; }
        public int Y { get; set; }
        public char _Letter {get;set;}

        public System.Action<LetterData, bool> onChangeChecked;

        private string _letter;
        private int    _index;        
        private bool   _checked;

        public LetterData(string letter, int index)
        {
            _letter = letter;  
            _index = index;  

            _checked = false;
        }

        /// <summary>
        /// Sets only the char and the coordinates, so Text stays null, Index stays 0 and IsChecked
        /// starts false.
        /// </summary>
        public LetterData(char letter , Point p)
        {
            _Letter = letter;  
            X = p.X;
            Y = p.Y;
        }

        public string Text
        {
            get { return _letter; }
        }

        public int Index
        {
            get { return _index; }
        }

        public bool IsChecked
        {
            get { return _checked; }
            set 
            {                
                // Assigning the current value again raises no callback, so listeners only see real
                // toggles.
                if (_checked != value)
                {
                    _checked = value;

                    if (onChangeChecked != null)
                    {
                        onChangeChecked(this, _checked);
                    }
                }
            }
        }
    }
