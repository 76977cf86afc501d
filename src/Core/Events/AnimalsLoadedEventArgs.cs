/*
 * Event data holding one flag, set at construction, that tells handlers whether animals loaded.
 */
using System;

namespace DORVIREN.MINDALookup.Core.Events
{
    public class AnimalsLoadedEventArgs : EventArgs
    {
        public AnimalsLoadedEventArgs(bool animalsLoaded)
        {
            AnimalsLoaded = animalsLoaded;
        }

        public bool AnimalsLoaded { get; private set; }
    }
}
