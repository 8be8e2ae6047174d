/*
 * Event arguments carrying one untyped Value; the parameterless constructor leaves it null.
 */
using System;

namespace BouyomiDiscord
{
    public class GenericEventArgs : EventArgs
    {
        public object Value { get; set; }

        public GenericEventArgs()
        {
            Value = null;
        }

        public GenericEventArgs(object obj)
        {
            Value = obj;
        }
    }
}
