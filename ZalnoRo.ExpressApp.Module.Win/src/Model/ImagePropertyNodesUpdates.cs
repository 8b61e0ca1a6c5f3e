/*
 * Makes image fields use ZalnoRoImagePropertyEditor when the member nodes are generated. For each
 * member declared on the parent class, IsBinaryImage checks it and, if it matches, sets
 * ZalnoRoImagePropertyEditor as its editor type.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;
using ZalnoRo.ExpressApp.Module.Win.Editors;

namespace ZalnoRo.ExpressApp.Module.Win.Model
{
    public class ImagePropertyNodesUpdates : ModelNodesGeneratorUpdater<ModelBOModelMemberNodesGenerator>
    {
        public override void UpdateNode(ModelNode node)
        {
            // The node's parent is cast directly to the class model, so a parent of another kind
            // throws InvalidCastException.
            var classInfo = (IModelClass)node.Parent;
            foreach (IModelMember member in classInfo.OwnMembers)
            {
                if (IsBinaryImage(member.MemberInfo))
                {
                    member.PropertyEditorType = typeof(ZalnoRoImagePropertyEditor);
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsBinaryImage(IMemberInfo memberInfo)
        {
            // Both tests must pass: a byte[] without the attribute, or an attributed non-byte[]
            // member, keeps its editor.
            return memberInfo.FindAttribute<ImageEditorAttribute>() != null && memberInfo.MemberType == typeof(byte[]);
        }
    }
}
