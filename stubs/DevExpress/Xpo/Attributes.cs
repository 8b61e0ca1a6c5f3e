// Stand-in for DevExpress XPO (DevExpress.Xpo; served by no registry): the mapping attributes
// that persistent classes carry. XPClassInfo reads Persistent, NonPersistent, PersistentAlias,
// Association, Aggregated, Delayed, Key and ValueConverter; the rest keep their values for
// whoever reads them.
using System;
using System.Linq;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute() { }
        public PersistentAttribute(string mapTo) { MapTo = mapTo; }
        public string MapTo { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class NonPersistentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class PersistentAliasAttribute : Attribute
    {
        public PersistentAliasAttribute(string aliasExpression) { AliasExpression = aliasExpression; }
        public string AliasExpression { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute() { }
        public AssociationAttribute(string name) { Name = name; }
        public AssociationAttribute(string name, Type elementType) { Name = name; ElementType = elementType; }
        public AssociationAttribute(Type elementType) { ElementType = elementType; }
        public string Name { get; }
        public Type ElementType { get; }
        public bool UseAssociationNameAsIntermediateTableName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class AggregatedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class SizeAttribute : Attribute
    {
        public const int Unlimited = -1;
        public const int DefaultStringMappingFieldSize = 100;
        public SizeAttribute(int size) { Size = size; }
        public int Size { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class IndexedAttribute : Attribute
    {
        public IndexedAttribute() { }
        public IndexedAttribute(string additionalFields) { AdditionalFields = additionalFields; }
        public IndexedAttribute(string additionalField0, params string[] additionalFields)
            : this(string.Join(";", new[] { additionalField0 }.Concat(additionalFields))) { }
        public string AdditionalFields { get; }
        public bool Unique { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class ValueConverterAttribute : Attribute
    {
        public ValueConverterAttribute(Type converterType) { ConverterType = converterType; }
        public Type ConverterType { get; }
        public Metadata.ValueConverter Converter => (Metadata.ValueConverter)Activator.CreateInstance(ConverterType);
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DelayedAttribute : Attribute
    {
        public DelayedAttribute() { }
        public DelayedAttribute(bool updateModifiedOnly) { UpdateModifiedOnly = updateModifiedOnly; }
        public DelayedAttribute(string fieldName) { FieldName = fieldName; }
        public DelayedAttribute(string fieldName, bool updateModifiedOnly) { FieldName = fieldName; UpdateModifiedOnly = updateModifiedOnly; }
        public bool UpdateModifiedOnly { get; }
        public string FieldName { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute() { }
        public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; }
        public bool AutoGenerate { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DbTypeAttribute : Attribute
    {
        public DbTypeAttribute(string dbColumnTypeName) { DbColumnTypeName = dbColumnTypeName; }
        public string DbColumnTypeName { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class NullValueAttribute : Attribute
    {
        public NullValueAttribute(object value) { Value = value; }
        public object Value { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class MemberDesignTimeVisibilityAttribute : Attribute
    {
        public MemberDesignTimeVisibilityAttribute(bool isVisible) { IsVisible = isVisible; }
        public bool IsVisible { get; }
    }

    /// <summary>A read-only collection made of the targets of a collection of link objects.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ManyToManyAliasAttribute : Attribute
    {
        public ManyToManyAliasAttribute(string oneToManyCollectionName, string referenceInTheIntermediateTableName)
        {
            OneToManyCollectionName = oneToManyCollectionName;
            ReferenceInTheIntermediateTableName = referenceInTheIntermediateTableName;
        }
        public string OneToManyCollectionName { get; }
        public string ReferenceInTheIntermediateTableName { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DeferredDeletionAttribute : Attribute
    {
        public DeferredDeletionAttribute() : this(true) { }
        public DeferredDeletionAttribute(bool enabled) { Enabled = enabled; }
        public bool Enabled { get; }
    }

    public enum OptimisticLockingReadMergeBehavior { Default, Ignore, Reload, Merge, ThrowException }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = true)]
    public sealed class MergeCollisionBehaviorAttribute : Attribute
    {
        public MergeCollisionBehaviorAttribute(OptimisticLockingReadMergeBehavior behavior) { Behavior = behavior; }
        public OptimisticLockingReadMergeBehavior Behavior { get; }
    }

    public enum MapInheritanceType { OwnTable, ParentTable }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapInheritanceAttribute : Attribute
    {
        public MapInheritanceAttribute(MapInheritanceType mapType) { MapType = mapType; }
        public MapInheritanceType MapType { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute() { }
        public DisplayNameAttribute(string displayName) { DisplayName = displayName; }
        public string DisplayName { get; }
    }
}
