/*
 * Stand-in for the CAD host's transient graphics (not the host itself): the manager keeps the
 * drawables on display, which the host's LIST command prints.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable : IDisposable
    {
        public void Dispose() { }
    }

    public enum TransientDrawingMode { DirectTopmost }

    public class TransientManager
    {
        internal readonly List<Drawable> Shown = new List<Drawable>();

        public static TransientManager CurrentTransientManager { get; } = new TransientManager();

        public bool AddTransient(Drawable drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            lock (Shown) Shown.Add(drawable);
            return true;
        }

        public bool EraseTransient(Drawable drawable, IntegerCollection viewportNumbers)
        {
            lock (Shown) return Shown.Remove(drawable);
        }
    }
}
