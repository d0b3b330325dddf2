/*
 * Compares objects by identity rather than by any overridden Equals, hashes through the object's
 * own GetHashCode, and gives null a hash of 0.
 */
namespace System
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    public class ReferenceEqualityComparer : EqualityComparer<object>{
        public override bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public override int GetHashCode(object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            return obj.GetHashCode();
        }




    }
}
