using System;

namespace Reborn.TaskManaging {
    public partial class Task<T> where T : struct, IConvertible {
        // The linked entities and properties are found again from their ids when tasks load, so
        // they are not saved.
        [NonSerialized] private AbstractEntity target;
        [NonSerialized] private AbstractEntity source;
        [NonSerialized] private TaskProperties<T> taskProperties;
    }
}
