/*
 * Stand-in for the CAD host's command-line editor (not the host itself). Messages go to standard
 * output; each prompt takes the next line typed at the host's command line: a point as x,y,z,
 * objects by their handles, an entity pick as its handle and the picked point, an integer as
 * itself. An empty line cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel, Error }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        internal string Message { get; }
    }

    public class PromptEntityOptions
    {
        internal readonly List<Tuple<Type, bool>> Allowed = new List<Tuple<Type, bool>>();

        public PromptEntityOptions(string message) { Message = message; }
        internal string Message { get; }
        internal string RejectMessage { get; private set; }

        public void SetRejectMessage(string message) { RejectMessage = message; }
        /// <summary>
        /// Accepted in any order, whereas the host throws when a class is allowed before
        /// SetRejectMessage has been called.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) { Allowed.Add(Tuple.Create(type, exactMatch)); }
    }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }
    }

    public class PromptPointResult : PromptResult
    {
        public Point3d Value { get; internal set; }
    }

    public class PromptIntegerResult : PromptResult
    {
        public int Value { get; internal set; }
    }

    public class PromptSelectionResult : PromptResult
    {
        public SelectionSet Value { get; internal set; }
    }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
        public Point3d PickedPoint { get; internal set; }
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : IEnumerable
    {
        private readonly List<SelectedObject> objects;
        internal SelectionSet(IEnumerable<ObjectId> ids) { objects = ids.Select(id => new SelectedObject(id)).ToList(); }
        public IEnumerator GetEnumerator() { return objects.GetEnumerator(); }
    }

    public class Editor
    {
        private readonly Database db;
        internal Editor(Database db) { this.db = db; }

        public void WriteMessage(string message) { Console.Write(message); }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            var result = new PromptPointResult();
            Point3d p;
            result.Status = Read(options.Message == "" ? "\nSpecify point: " : options.Message, s => TryPoint(s, out p), out string line);
            if (result.Status == PromptStatus.OK) { TryPoint(line, out p); result.Value = p; }
            return result;
        }

        public PromptIntegerResult GetInteger(string message)
        {
            var result = new PromptIntegerResult();
            int n;
            result.Status = Read(message, s => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n), out string line);
            if (result.Status == PromptStatus.OK) result.Value = int.Parse(line, CultureInfo.InvariantCulture);
            return result;
        }

        public PromptSelectionResult GetSelection()
        {
            var result = new PromptSelectionResult();
            List<ObjectId> ids = null;
            result.Status = Read("\nSelect objects: ", s => (ids = s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Find).ToList()).All(id => id != ObjectId.Null), out string line);
            if (result.Status == PromptStatus.OK) result.Value = new SelectionSet(ids);
            return result;
        }

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            var result = new PromptEntityResult();
            while (true)
            {
                ObjectId id = ObjectId.Null;
                Point3d p = Point3d.Origin;
                result.Status = Read(options.Message, s =>
                {
                    var parts = s.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    return parts.Length == 2 && (id = Find(parts[0])) != ObjectId.Null && TryPoint(parts[1], out p);
                }, out string line);
                if (result.Status != PromptStatus.OK) return result;
                var type = db.Get(id).GetType();
                if (options.Allowed.Count > 0 && !options.Allowed.Any(a => a.Item2 ? type == a.Item1 : a.Item1.IsAssignableFrom(type)))
                {
                    Console.Write(options.RejectMessage);
                    continue;
                }
                result.ObjectId = id;
                result.PickedPoint = p;
                return result;
            }
        }

        /// <summary>Prints the prompt and takes the next typed line: OK when valid, Cancel when empty.</summary>
        private static PromptStatus Read(string prompt, Func<string, bool> valid, out string line)
        {
            Console.Write(prompt);
            line = Host.ReadLine();
            if (string.IsNullOrWhiteSpace(line)) return PromptStatus.Cancel;
            line = line.Trim();
            // An invalid line ends the prompt with Error, whereas the host prints a complaint and
            // asks again.
            if (valid(line)) return PromptStatus.OK;
            Console.WriteLine("Invalid input: " + line);
            return PromptStatus.Error;
        }

        /// <summary>The entity of model space with this handle (hexadecimal), else ObjectId.Null.</summary>
        private ObjectId Find(string handle)
        {
            long value;
            if (!long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)) return ObjectId.Null;
            var id = db.GetObjectId(false, new Handle(value), 0);
            return id == ObjectId.Null || !(db.Get(id) is Entity) ? ObjectId.Null : id;
        }

        internal static bool TryPoint(string text, out Point3d point)
        {
            point = Point3d.Origin;
            var c = text.Split(',');
            var v = new double[3];
            if (c.Length < 2 || c.Length > 3) return false;
            for (int i = 0; i < c.Length; i++)
                if (!double.TryParse(c[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            point = new Point3d(v[0], v[1], v[2]);
            return true;
        }
    }
}
