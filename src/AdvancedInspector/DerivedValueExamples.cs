/*
 * Three concrete subclasses of the abstract base, each adding one inspected field of its own type.
 */
using UnityEngine;

namespace AdvancedInspector
{
    public class AIExample_DerivedClassA : AIExample_BaseClass
    {
        [InspectAttribute]
        public float myDerivedFloatA = 0.0f;
    }

    public class AIExample_DerivedClassB : AIExample_BaseClass
    {
        [InspectAttribute]
        public int myDerivedIntB;
    }

    public class AIExample_DerivedClassC : AIExample_BaseClass
    {
        [InspectAttribute]
        public string myDerivedStringC;
        
        /// <summary>
        /// Because this field's type is abstract, any object stored here must be one of the
        /// concrete subclasses.
        /// </summary>
        [InspectAttribute]
        [CreateDerivedAttribute]
        public AIExample_BaseClass subDerived;
    }
}
