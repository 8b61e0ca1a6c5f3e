/*
 * Replaces the validation module's persistent-container rule sources with this single rule source,
 * which builds its rules from stored objects of registered types and caches them. Initialize hooks
 * the ValidationModule at once if it is loaded; otherwise it waits for the module list to change
 * until that module appears. Hooking subscribes to CustomizeApplicationRuntimeRules and
 * ViewCreated and marks the instance initialized. RefreshRulesList loads every object of each type
 * passed to RegisterPersistentRuleType and gathers the rules they create into one cache, which
 * CreateRules returns. RefreshMode decides which created views rebuild that cache.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Validation;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class PersistentValidationSourceController : IRuleSource
    {
        /// <summary>
        /// AllViews rebuilds the cache for every created view and RootViews only for root views.
        /// OneTimeOnly never rebuilds on view creation, so the cache is built by the first
        /// CreateRules call or by an explicit RefreshRulesList.
        /// </summary>
        public enum PersistentValidationRefreshMode
        {
            AllViews,
            RootViews,
            OneTimeOnly
        }
        private static readonly System.Type sourceInterface = typeof(IRuleSource);
        /// <summary>
        /// Null until the first refresh. Later refreshes clear and refill this same list, so the
        /// collection already handed out by CreateRules changes with them.
        /// </summary>
        private List<IRule> ruleCache;
        /// <summary>
        /// Set only after the handlers are attached. It prevents a second subscription and gates
        /// RefreshRulesList.
        /// </summary>
        private bool initialized;

        private List<System.Type> classTypes = new List<System.Type>();
        public PersistentValidationSourceController()
        { }

        public XafApplication Application { get; private set; }

        public PersistentValidationRefreshMode RefreshMode { get; set; }


        public void Initialize(XafApplication application)
        {
            Initialize(application, PersistentValidationRefreshMode.RootViews);
        }

        public void Initialize(XafApplication application, PersistentValidationRefreshMode refreshmode)
        {
            // Both properties are overwritten on every call, even when already initialized, so a
            // later call can change the mode without subscribing again.
            Application = application;
            RefreshMode = refreshmode;

            if (!initialized)
            {
                var module = application.Modules.FindModule<ValidationModule>();
                if (module != null)
                {
                    ModifyValidationRuleSources(module);
                }
                else //Subscribe "wait for ValidationModule initialization"
                {
                    // The lookup is retried on every list change until the ValidationModule is
                    // found.
                    application.Modules.ListChanged += Modules_ListChanged;
                }
            }
        }
        private void Modules_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (!initialized)
            {
                var module = Application.Modules.FindModule<ValidationModule>();
                if (module != null)
                {
                    ModifyValidationRuleSources(module);
                }
            }
        }

        private void ModifyValidationRuleSources(ValidationModule module)
        {
            module.CustomizeApplicationRuntimeRules += module_CustomizeApplicationRuntimeRules;
            Application.ViewCreated += Application_ViewCreated;
            initialized = true;
        }

        void module_CustomizeApplicationRuntimeRules(object sender, CustomizeApplicationRuntimeRulesEventArgs e)
        {
            // The match is on the exact type, so subclasses of PersistentContainerRuleSource are
            // kept. ToList copies the matches so removal does not alter the sequence being
            // enumerated.
            List<IRuleSource> ruleSources = e.RuleSources.Where(x => x.GetType() == typeof(PersistentContainerRuleSource)).ToList();
            foreach (IRuleSource ruleSource in ruleSources)
            {
                e.RuleSources.Remove(ruleSource);
            }
            e.RuleSources.Add(this);
        }

        void Application_ViewCreated(object sender, ViewCreatedEventArgs e)
        {
            if (RefreshMode != PersistentValidationRefreshMode.OneTimeOnly)
            {
                if (RefreshMode == PersistentValidationRefreshMode.AllViews || e.View.IsRoot)
                    RefreshRulesList();
            }
        }
        public void RegisterPersistentRuleType(System.Type ruletype)
        {
            // Accepts a type only if it implements IRuleSource and its base type does not. For
            // example, if A implements the interface and B derives from A, registering A adds it
            // but registering B is ignored. Registering the same type twice adds it twice, which
            // duplicates its rules.
            if (sourceInterface.IsAssignableFrom(ruletype) && !sourceInterface.IsAssignableFrom(ruletype.BaseType))
            {
                classTypes.Add(ruletype);
            }
        }

        public void RefreshRulesList()
        {
            // Refreshing without the module hooks would fill a cache that the validation module
            // never asks for.
            if (!initialized)
            {
                throw new System.InvalidOperationException("The PersistentValidationSourceController has not been initialized. Please call the Initialize method.");
            }
            if (ruleCache == null)
            {
                ruleCache = new List<IRule>();
            }
            else
            {
                ruleCache.Clear();
            }

            // The object space is disposed once all rules are created, so rule creation must
            // finish inside this block.
            using (IObjectSpace os = Application.CreateObjectSpace(typeof(RuleRequiredFieldPersistent)))
            {
                foreach (System.Type type in classTypes)
                {
                    foreach (IRuleSource source in os.CreateCollection(type))
                    {
                        ruleCache.AddRange(source.CreateRules());
                    }
                }
            }

        }

        /// <summary>
        /// Builds the cache lazily on the first call, which throws if hooking has not completed
        /// yet.
        /// </summary>
        public ICollection<IRule> CreateRules()
        {
            if (ruleCache == null)
            {
                RefreshRulesList();
            }
            return ruleCache;
        }

        public string Name
        {
            get { return "Persistent Object Validation Rule Source"; }
        }
    }
}
