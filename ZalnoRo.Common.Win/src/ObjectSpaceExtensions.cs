using DevExpress.ExpressApp;

namespace ZalnoRo.Common.Win
{
    public static class ObjectSpaceExtensions
    {
        /// <summary>
        /// Commits a nested object space and then each of its parents, so the changes reach the
        /// database and not only the parent space.
        /// </summary>
        public static void CommitObjectSpaceHierarchy(this IObjectSpace objectSpace)
        {
            for (var space = objectSpace; space != null; space = (space as INestedObjectSpace)?.ParentObjectSpace)
            {
                space.CommitChanges();
            }
        }
    }
}
