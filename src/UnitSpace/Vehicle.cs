using UnityEngine;

namespace UnitSpace
{
    /// <summary>
    /// Empty Unit subclass with no behaviour of its own.
    /// </summary>
    public class Vehicle : Unit
    {
        public Vehicle()
        {
        }
        // Use this for initialization
        void Start()
        {

        }
        
        // Update is called once per frame
        void Update()
        {

        }
    }
}
