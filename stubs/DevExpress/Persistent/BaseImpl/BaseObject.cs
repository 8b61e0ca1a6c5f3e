// Stand-in for DevExpress.Persistent.BaseImpl.BaseObject (DevExpress XAF business class library
// over XPO; served by no registry): a persistent object keyed by a Guid Oid made at construction.
using System;
using System.ComponentModel;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl
{
    [NonPersistent]
    public abstract class BaseObject : XPCustomObject
    {
        [Persistent("Oid"), Key(true), Browsable(false)]
        Guid oid = Guid.Empty;

        protected BaseObject() { }
        protected BaseObject(Session session) : base(session) { }

        [PersistentAlias("oid"), Browsable(false)]
        public Guid Oid => oid;

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            oid = XpoDefault.NewGuid();
        }

        /// <summary>The value of the class's [DefaultProperty], as object captions show it.</summary>
        public override string ToString()
        {
            var attr = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(GetType(), typeof(DefaultPropertyAttribute), true);
            var member = attr?.Name == null ? null : ClassInfo.FindMember(attr.Name);
            return member == null ? base.ToString() : Convert.ToString(member.GetValue(this));
        }
    }
}
