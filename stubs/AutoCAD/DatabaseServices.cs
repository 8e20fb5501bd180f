/*
 * Stand-in for the CAD host's drawing database (not the host itself): an in-memory drawing with
 * object ids and handles, a block table holding model space, a registered-application table,
 * transactions, and the entities the plug-in uses (box solids, block references, lines).
 * One lock keeps the drawing consistent when several threads transform its entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        internal long Value { get; }
        public override string ToString() { return Value.ToString("X"); }
    }

    public struct ObjectId
    {
        internal ObjectId(Database database, long handle) { Database = database; Handle = new Handle(handle); }

        public static ObjectId Null { get { return new ObjectId(); } }
        internal Database Database { get; }
        internal Handle Handle { get; }

        public static bool operator ==(ObjectId a, ObjectId b) { return a.Database == b.Database && a.Handle.Value == b.Handle.Value; }
        public static bool operator !=(ObjectId a, ObjectId b) { return !(a == b); }
        public override bool Equals(object o) { return o is ObjectId && this == (ObjectId)o; }
        public override int GetHashCode() { return Handle.Value.GetHashCode(); }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        internal ObjectEventArgs(DBObject o) { DBObject = o; }
        public DBObject DBObject { get; }
    }

    public class Database
    {
        internal static readonly object Sync = new object();
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 0x20;

        internal Database()
        {
            TransactionManager = new TransactionManager(this);
            var blocks = new BlockTable();
            BlockTableId = Add(blocks);
            CurrentSpaceId = blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            var apps = new RegAppTable();
            RegAppTableId = Add(apps);
            apps.Add(new RegAppTableRecord { Name = "ACAD" });
        }

        public event ObjectEventHandler ObjectAppended;
        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId CurrentSpaceId { get; }

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            lock (Sync) return objects.ContainsKey(objHandle.Value) ? new ObjectId(this, objHandle.Value) : ObjectId.Null;
        }


        /// <summary>Stores the object (and its id in owner, if given), then raises ObjectAppended.</summary>
        internal ObjectId Add(DBObject o, List<ObjectId> owner = null)
        {
            lock (Sync)
            {
                o.ObjectId = new ObjectId(this, nextHandle);
                objects[nextHandle++] = o;
                owner?.Add(o.ObjectId);
            }
            ObjectAppended?.Invoke(this, new ObjectEventArgs(o));
            return o.ObjectId;
        }

        internal DBObject Get(ObjectId id)
        {
            DBObject o;
            lock (Sync)
                if (id.Database == this && objects.TryGetValue(id.Handle.Value, out o)) return o;
            throw new ArgumentException("No object with handle " + id.Handle + " in the drawing.");
        }
    }

    public class TransactionManager
    {
        private readonly Database db;
        internal TransactionManager(Database db) { this.db = db; }
        public Transaction StartTransaction() { return new Transaction(db); }
    }

    /// <summary>Objects are changed in place; Commit and Dispose have nothing left to do.</summary>
    public class Transaction : IDisposable
    {
        private readonly Database db;
        internal Transaction(Database db) { this.db = db; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            var o = (id.Database ?? db).Get(id);
            // Only records the mode: property setters never check it, whereas the host throws when
            // an object opened for read is modified.
            o.IsWriteEnabled = mode == OpenMode.ForWrite;
            return o;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        /// <summary>
        /// Changes are already made in place, so a transaction disposed without Commit keeps them,
        /// whereas the host rolls back an uncommitted transaction.
        /// </summary>
        public void Commit() { }
        public void Dispose() { }
    }

    public abstract class DBObject : Drawable
    {
        public ObjectId ObjectId { get; internal set; }
        public Database Database { get { return ObjectId.Database; } }
        public bool IsWriteEnabled { get; internal set; }
        public ResultBuffer XData { get; set; }
        public void UpgradeOpen() { IsWriteEnabled = true; }
    }

    public abstract class Entity : DBObject
    {
        public Entity() { ColorIndex = 256; }

        public short ColorIndex { get; set; }
        public Color Color
        {
            get { return Color.FromColorIndex(ColorIndex == 256 ? ColorMethod.ByLayer : ColorMethod.ByAci, ColorIndex); }
            set { ColorIndex = value.ColorIndex; }
        }

        /// <summary>
        /// Resets only the colour to by-layer, whereas the host applies the drawing's current
        /// layer, colour, linetype and other defaults.
        /// </summary>
        public void SetDatabaseDefaults() { ColorIndex = 256; }

        public void TransformBy(Matrix3d transform)
        {
            lock (Database.Sync) Transform(transform);
        }

        internal abstract void Transform(Matrix3d transform);
        internal abstract string Describe();
    }

    public class Solid3d : Entity
    {
        internal double[] Sizes = new double[3];
        internal Matrix3d Placement = Matrix3d.Identity;

        /// <summary>A box of these lengths along x, y, z, centred on the origin.</summary>
        public void CreateBox(double lengthAlongX, double lengthAlongY, double lengthAlongZ)
        {
            lock (Database.Sync)
            {
                Sizes = new[] { lengthAlongX, lengthAlongY, lengthAlongZ };
                Placement = Matrix3d.Identity;
            }
        }

        public Solid3dMassProperties MassProperties
        {
            get { lock (Database.Sync) return new Solid3dMassProperties(Placement.Apply(Point3d.Origin)); }
        }

        internal override void Transform(Matrix3d transform) { Placement = Placement.PreMultiplyBy(transform); }
        internal override string Describe() { return "Solid3d centroid " + MassProperties.Centroid; }
    }

    public struct Solid3dMassProperties
    {
        internal Solid3dMassProperties(Point3d centroid) { Centroid = centroid; }
        public Point3d Centroid { get; }
    }

    public class BlockReference : Entity
    {
        private readonly ObjectId block;

        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            block = blockTableRecord;
        }

        public Point3d Position { get; private set; }
        public string Name { get { return ((BlockTableRecord)block.Database.Get(block)).Name; } }

        /// <summary>
        /// Moves only the insertion point, whereas the host's block reference also takes up the
        /// transform's rotation and scale.
        /// </summary>
        internal override void Transform(Matrix3d transform) { Position = transform.Apply(Position); }
        internal override string Describe() { return "BlockReference " + Name + " position " + Position; }
    }

    public abstract class Curve : Entity
    {
        /// <summary>The drawing curve of a geometric one; this stand-in's edges are all straight, so a line.</summary>
        public static Curve CreateFromGeCurve(Curve3d geCurve) { return new Line(geCurve.StartPoint, geCurve.EndPoint); }
    }

    public class Line : Curve
    {
        public Line(Point3d point1, Point3d point2) { StartPoint = point1; EndPoint = point2; }

        /// <summary>
        /// Internal here, so the plug-in cannot read a line's endpoints, whereas the host exposes
        /// them publicly.
        /// </summary>
        internal Point3d StartPoint { get; private set; }
        internal Point3d EndPoint { get; private set; }

        internal override void Transform(Matrix3d transform)
        {
            StartPoint = transform.Apply(StartPoint);
            EndPoint = transform.Apply(EndPoint);
        }

        internal override string Describe() { return "Line from " + StartPoint + " to " + EndPoint; }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) { lock (Database.Sync) return records.ContainsKey(name); }
        public ObjectId this[string name] { get { lock (Database.Sync) return records[name]; } }

        public ObjectId Add(SymbolTableRecord record)
        {
            var id = Database.Add(record);
            lock (Database.Sync) records[record.Name] = id;
            return id;
        }
    }

    public class BlockTable : SymbolTable
    {
    }

    public class BlockTableRecord : SymbolTableRecord
    {
        public const string ModelSpace = "*Model_Space";
        internal readonly List<ObjectId> Entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            return Database.Add(entity, Entities);
        }
    }

    public class RegAppTable : SymbolTable
    {
    }

    public class RegAppTableRecord : SymbolTableRecord
    {
    }

    /// <summary>
    /// There is no constructor and ResultBuffer has no Add, so xdata cannot be built in code as
    /// with the host's TypedValue(typeCode, value) and ResultBuffer.Add.
    /// </summary>
    public class TypedValue
    {
        public short TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer : IEnumerable
    {
        private readonly List<TypedValue> values = new List<TypedValue>();
        public IEnumerator GetEnumerator() { return values.GetEnumerator(); }
    }

    public class FullSubentityPath
    {
        private readonly ObjectId[] ids;
        internal FullSubentityPath(ObjectId[] ids) { this.ids = ids; }
        public ObjectId[] GetObjectIds() { return ids; }
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();
        public static Database WorkingDatabase { get { return ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database; } }
        public string RegistryProductRootKey { get { return @"Software\Autodesk\AutoCAD\StandIn"; } }
    }
}
