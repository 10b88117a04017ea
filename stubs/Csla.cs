// Stand-in for the CSLA business-object library (Csla.*), which no registry here serves.
// A plain in-memory replacement holding only the members that this project calls: business
// objects with rule sets and broken rules, and a Save that runs the object's own insert, update
// or delete. It is not the real library.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Csla
{
    /// <summary>
    /// Holds the signed-in user.
    /// </summary>
    public static class ApplicationContext
    {
        public static IPrincipal User { get; set; }
    }

    /// <summary>
    /// Names a property of a business object, so a rule can read its value.
    /// </summary>
    public class PropertyInfo<T> : Core.IPropertyInfo
    {
        public PropertyInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A failed save, carrying the business object it was about.
    /// </summary>
    public class DataPortalException : Exception
    {
        public DataPortalException(string message, Exception ex, object businessObject)
            : base(message, ex)
        {
            BusinessObject = businessObject;
        }

        public object BusinessObject { get; }
    }

    /// <summary>
    /// Save checks the rules of the object's rule set, then inserts a new object, deletes one
    /// marked by Delete, or updates it, and returns it.
    /// </summary>
    public abstract class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        public T Save()
        {
            CheckRules();

            if (IsDeleted)
            {
                DeleteSelf();
            }
            else if (IsNew)
            {
                Insert();
            }
            else
            {
                Update();
            }

            IsNew = false;
            return (T)this;
        }

        protected abstract void Insert();

        protected abstract void Update();

        protected abstract void DeleteSelf();

        /// <summary>
        /// A copy of the object as it is stored: no longer new.
        /// </summary>
        protected T Copy()
        {
            T copy = (T)MemberwiseClone();
            copy.IsNew = false;
            return copy;
        }
    }
}

namespace Csla.Core
{
    public interface IPropertyInfo
    {
        string Name { get; }
    }

    public abstract class BusinessBase
    {
        private readonly List<KeyValuePair<string, Rules.BusinessRule>> rules = new List<KeyValuePair<string, Rules.BusinessRule>>();

        public List<Rules.BrokenRule> BrokenRulesCollection { get; } = new List<Rules.BrokenRule>();

        public bool IsNew { get; protected set; } = true;

        public bool IsDeleted { get; private set; }

        /// <summary>
        /// The rule set whose rules Save checks.
        /// </summary>
        protected string RuleSet { get; set; }

        public void Delete()
        {
            IsDeleted = true;
        }

        protected void AddRule(string ruleSet, Rules.BusinessRule rule)
        {
            rules.Add(new KeyValuePair<string, Rules.BusinessRule>(ruleSet, rule));
        }

        /// <summary>
        /// Fills BrokenRulesCollection and throws ValidationException when a rule is broken.
        /// </summary>
        protected void CheckRules()
        {
            BrokenRulesCollection.Clear();

            foreach (var rule in rules.Where(item => item.Key == RuleSet).Select(item => item.Value))
            {
                string description = rule.Execute(GetType().GetProperty(rule.PrimaryProperty.Name).GetValue(this));

                if (description != null)
                {
                    BrokenRulesCollection.Add(new Rules.BrokenRule { Description = description });
                }
            }

            if (BrokenRulesCollection.Count > 0)
            {
                throw new Rules.ValidationException(GetType().Name + " is not valid and was not saved.");
            }
        }
    }
}

namespace Csla.Rules
{
    public class BrokenRule
    {
        public string Description { get; internal set; }
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A rule on one property; Execute returns the broken rule's description, or null when the
    /// value keeps the rule.
    /// </summary>
    public abstract class BusinessRule
    {
        protected BusinessRule(Core.IPropertyInfo primaryProperty)
        {
            PrimaryProperty = primaryProperty;
        }

        public Core.IPropertyInfo PrimaryProperty { get; }

        public abstract string Execute(object value);
    }
}

namespace Csla.Data
{
    /// <summary>
    /// The record classes import Csla.Data without using it; this keeps the namespace present.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
