/*
 * Gives the active objects that implement IAccessibleProp; every read of EventProps searches again
 * rather than caching.
 */
using System.Collections.Generic;

namespace Field.Event
{
    /// <summary>
    /// 接近できるものを探す
    /// </summary>
    public class AccesiblePropProvider
    {
        public IEnumerable<IAccessibleProp> EventProps => GenericMethods.FindActiveObjectsOfInterface<IAccessibleProp>();
    }
}
