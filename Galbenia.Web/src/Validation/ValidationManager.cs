/*
 * Validates objects and renders client-side validation scripts by turning either a registered
 * ValidationRule or the ValidatorAttribute markings on a type's public members into a tree.
 * Validate builds a ValidationNode tree once per type and tag, caches it, then walks it against
 * the target and collects failures into ValidationResults. RenderScript builds a parallel
 * ValidatorScriptNode tree, renders it to a script string and caches that string per type,
 * including a null for types with nothing to render. Both builders look up a registered rule first
 * and use reflection only when none exists, and both reject types that reach themselves through
 * their members.
 */
using System;
using System.Collections;
using System.Reflection;
using Galbenia.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Validation.Validators;
using System.Text;
using System.Collections.Generic;

namespace Galbenia.Web.Validation
{
    public static class ValidationManager
    {
        /// <summary>
        /// Registered rules keyed by the type they describe; a later registration for the same type
        /// replaces the earlier one. The synchronized wrapper lets registrations from several
        /// threads write to the table without corrupting it.
        /// </summary>
        private static Hashtable validationRuleMap = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Rules should be registered before a type is first validated or rendered: trees and
        /// scripts are cached on first use and are not rebuilt when this map changes later.
        /// </summary>
        public static void RegisterValidationRule(ValidationRule rule)
        {
            validationRuleMap[rule.TargetType] = rule;
        }

        public static void RegisterValidationRules(params ValidationRule[] rules)
        {
            foreach (var rule in rules) RegisterValidationRule(rule);
        }

        #region Validation
        private static object validationNodeCacheLock = new object();
        /// <summary>
        /// Built validation trees keyed by type full name plus tag, guarded by
        /// validationNodeCacheLock rather than by Hashtable synchronization.
        /// </summary>
        private static Hashtable validationNodeCache = new Hashtable();

        /// <summary>
        /// 对给定的对象集合进行验证
        /// </summary>
        /// <param name="target">验证目标</param>
        /// <param name="targetType">验证对象的运行时类型</param>
        /// <returns></returns>
        public static ValidationResults Validate(Type targetType, object target)
        {
            return Validate(targetType, target, null);
        }

        /// <summary>
        /// 对指定的对象（对指定的标记为验证属性）进行验证
        /// </summary>
        /// <param name="targetType">对象的运行时类型</param>
        /// <param name="target">验证目标</param>
        /// <param name="tag">验证标记</param>
        /// <returns></returns>
        public static ValidationResults Validate(Type targetType, object target, string tag)
        {
            ValidationResults validationResults = new ValidationResults();
            Validate(targetType, target, tag, validationResults);
            return validationResults;
        }

        /// <summary>
        /// Appends to a caller-supplied results object, so several targets can be checked into one
        /// list. Nodes stop descending once the list holds any result, including results that were
        /// already in it before this call.
        /// </summary>
        public static void Validate(Type targetType, object target, string tag, ValidationResults validationResults)
        {
            if (null == targetType) throw new ArgumentNullException("targetType");
            if (validationResults == null) throw new ArgumentNullException("validationResults");

            // 先校验缓存，如果无首先构建Node Tree
            ValidationNode rootNode;
            lock (validationNodeCacheLock)
            {
                // The tag is appended with no separator: type "Shop.Order" with tag "Edit" gives
                // "Shop.OrderEdit", and a null tag gives just "Shop.Order".
                string key = targetType.FullName + tag;

                rootNode = (ValidationNode)validationNodeCache[key];
                if (rootNode == null)
                {
                    // The root reads the target itself and carries the tag, which becomes the
                    // prefix of every member tag below it.
                    rootNode = new ValidationNode(new ObjectValueAccess(), tag);
                    // A registered rule takes precedence, and attribute reflection runs only when
                    // the type has no rule. Each build starts with a fresh typesInUse table.
                    if (!DoPrepareFromRule(targetType, rootNode, new Hashtable()))
                        DoPrepareNode(targetType, rootNode, new Hashtable());
                    validationNodeCache[key] = rootNode;
                }
            }
            // The walk runs outside the lock, so concurrent callers share one cached tree.
            rootNode.Validate(target, null, validationResults);
        }

        #region Build Validation Node Tree

        /// <summary>
        /// Builds nodes from the rule registered for targetType and returns false when there is
        /// none, so the caller can fall back to reflection. Child rules become child nodes. A
        /// child's type is followed only through the rule map, so a nested type with no registered
        /// rule adds nothing further, even if its members carry attributes.
        /// </summary>
        private static bool DoPrepareFromRule(Type targetType, ValidationNode parent, Hashtable typesInUse)
        {
            ValidationRule rule = (ValidationRule)validationRuleMap[targetType];
            if (null == rule) return false;

            // typesInUse holds only the types on the current recursion path. The finally block
            // removes the type again, so the same type may appear on sibling branches without
            // counting as a cycle.
            CheckCircularReference(targetType, typesInUse);
            typesInUse.Add(targetType, null);
            try
            {
                DoPrepareFromOneRule(targetType, parent, rule);
                string parentTag = parent.Tag;

                foreach (ValidationRule childRule in rule.ChildRules)
                {
                    string tag = childRule.Name;
                    // Dotted path: a parent tagged "Order" and a child named "Lines" give
                    // "Order.Lines"; under a null-tagged root the child tag is just "Lines".
                    if (parentTag != null) tag = parentTag + '.' + tag;

                    Type memberType = childRule.ValueAccess.ValueType;
                    ValidationNode node = new ValidationNode(childRule.ValueAccess, tag);
                    parent.AddChild(node);

                    DoPrepareFromOneRule(memberType, node, childRule);

                    if (!ReflectionUtils.IsPrimitiveType(memberType))
                    {
                        if (memberType.IsArray || typeof(IEnumerable).IsAssignableFrom(memberType))
                        {
                            Type elementType = ReflectionUtils.GetArrayElementType(memberType);
                            if (elementType != null)
                            {
                                // A collection member gets an extra element node with the same
                                // tag. Its EnumerableValueAccess yields an enumerator, which
                                // ValidationNode.Validate detects in order to check each element
                                // against the element type's rule.
                                ValidationNode elementNode = new ValidationNode(new EnumerableValueAccess(), tag);
                                node.AddChild(elementNode);
                                DoPrepareFromRule(elementType, elementNode, typesInUse);
                            }
                        }
                        else DoPrepareFromRule(memberType, node, typesInUse);
                    }
                }
            }
            finally
            {
                typesInUse.Remove(targetType);
            }
            return true;
        }

        /// <summary>
        /// Unlike the attribute path, this always overwrites any tag the attribute gave the
        /// validator with the node's tag.
        /// </summary>
        private static void DoPrepareFromOneRule(Type targetType, ValidationNode node, ValidationRule rule)
        {
            foreach (ValidatorAttribute validatorAttribute in rule.ValidatorAttributes)
            {
                Validator validator = validatorAttribute.CreateValidator(targetType);
                validator.Tag = node.Tag;
                node.AddValidator(validator);
            }
        }

        private const string cCircularReference = "处理验证类“{0}”时检测到循环引用";

        /// <summary>
        /// Throws InvalidOperationException when targetType is already on the path, such as Order
        /// to Customer to Order, which would otherwise recurse without end.
        /// </summary>
        private static void CheckCircularReference(Type targetType, Hashtable typesInUse)
        {
            if (typesInUse.ContainsKey(targetType))
                throw new InvalidOperationException(string.Format(cCircularReference, targetType.FullName));
        }

        /// <summary>
        /// Reflection fallback: applies validator attributes declared on the type itself to parent,
        /// then either adds an element node for a collection type or visits every public instance
        /// property and field.
        /// </summary>
        private static void DoPrepareNode(Type targetType, ValidationNode parent, Hashtable typesInUse)
        {
            CheckCircularReference(targetType, typesInUse);
            typesInUse.Add(targetType, null);
            try
            {
                // Type derives from MemberInfo, so the type itself is passed as the member whose
                // attributes are read.
                DoPrepareNodeForOneMember(targetType, targetType, parent);

                if (targetType.IsArray || typeof(IEnumerable).IsAssignableFrom(targetType))
                {
                    Type elementType = ReflectionUtils.GetArrayElementType(targetType);
                    if (elementType != null)
                    {
                        // The element node reuses the parent's tag instead of adding an index; the
                        // element position is supplied at run time as the key "[i]".
                        ValidationNode elementNode = new ValidationNode(new EnumerableValueAccess(), parent.Tag);
                        parent.AddChild(elementNode);
                        DoPrepareNode(elementType, elementNode, typesInUse);
                    }
                }
                else
                {
                    BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                    foreach (PropertyInfo pi in targetType.GetProperties(flags))
                        DoPrepareNodeForMember(parent, pi, pi.PropertyType, new PropertyValueAccess(pi), typesInUse);

                    foreach (FieldInfo fi in targetType.GetFields(flags))
                        DoPrepareNodeForMember(parent, fi, fi.FieldType, new FieldValueAccess(fi), typesInUse);
                }
            }
            finally
            {
                typesInUse.Remove(targetType);
            }
        }

        /// <summary>
        /// Members marked with ScriptIgnoreAttribute, including through inheritance, are skipped. A
        /// node is made only for a non-primitive member or one with its own validator attributes,
        /// so an unmarked primitive member gets neither a node nor a check. Non-primitive members
        /// are then explored recursively.
        /// </summary>
        private static void DoPrepareNodeForMember(ValidationNode parent, MemberInfo member, Type memberType, ValueAccess valueAccess, Hashtable typesInUse)
        {
            // 跳过扩展属性
            if (member.IsDefined(typeof(ScriptIgnoreAttribute), true)) return;

            bool primitiveType = ReflectionUtils.IsPrimitiveType(memberType);
            // 如果当前属性类型为引用类型，或者对属性应用了验证，则应用一个节点
            object[] attributes = member.GetCustomAttributes(typeof(ValidatorAttribute), false);
            ValidationNode node = null;
            if (!primitiveType || attributes.Length > 0)
            {
                string tag = member.Name;
                string parentTag = parent.Tag;
                if (parentTag != null) tag = parentTag + '.' + tag;

                node = new ValidationNode(valueAccess, tag);
                parent.AddChild(node);
            }

            if (node != null)
            {
                DoPrepareNodeForOneMember(memberType, node, attributes);
                // 如果当前类型不为基类类型，则需要递归地进一步分析成员属性
                if (!primitiveType) DoPrepareNode(memberType, node, typesInUse);
            }
        }

        private static void DoPrepareNodeForOneMember(MemberInfo member, Type memberType, ValidationNode node)
        {
            DoPrepareNodeForOneMember(memberType, node, member.GetCustomAttributes(typeof(ValidatorAttribute), false));
        }

        private static void DoPrepareNodeForOneMember(Type memberType, ValidationNode node, object[] attributes)
        {
            foreach (ValidatorAttribute attribute in attributes)
            {
                Validator v = attribute.CreateValidator(memberType);
                // A tag set on the attribute wins; only an empty one is replaced with the node's
                // dotted path.
                if (string.IsNullOrEmpty(v.Tag)) v.Tag = node.Tag;
                node.AddValidator(v);
            }
        }
        #endregion

        /// <summary>
        /// Checks one method argument against the validator attributes on its parameter, without
        /// caching and without descending into the value's members. hasValidation tells the caller
        /// whether any attribute existed, which separates passed from nothing to check.
        /// </summary>
        public static void Validate(ParameterInfo parameter, object value, ValidationResults results,out bool hasValidation)
        {
            object[] attributes = parameter.GetCustomAttributes(typeof(ValidatorAttribute), false);

            if (hasValidation = attributes.Length > 0)
            {
                Type targetType = parameter.ParameterType;
                foreach (ValidatorAttribute attribute in attributes)
                {
                    Validator v = attribute.CreateValidator(targetType);
                    if (string.IsNullOrEmpty(v.Tag)) v.Tag = parameter.Name;
                    v.Validate(value, results);
                }
            }
        }
        #endregion

        #region Render Script
        private static object validationScriptCacheLock = new object();
        /// <summary>
        /// Rendered scripts keyed by type full name only, with no tag; a null value records that
        /// the type has nothing to render.
        /// </summary>
        private static Hashtable validationScriptCache = new Hashtable();

        public static string RenderScript(Type targetType)
        {
            string script;
            // The serializer is used only when the script for the type is not cached yet.
            RenderScript(targetType, out script, JavaScriptSerializer.CreateInstance());
            return script;
        }

        /// <summary>
        /// 生成验证脚本
        /// </summary>
        /// <param name="targetType">验证目标类型</param>
        /// <param name="script">返回的验证脚本</param>
        /// <returns>是否生成了验证脚本</returns>
        internal static bool RenderScript(Type targetType, out string script, JavaScriptSerializer serializer)
        {
            if (null == targetType) throw new ArgumentNullException("targetType");

            lock (validationScriptCacheLock)
            {
                string key = targetType.FullName;
                // ContainsKey is used instead of a null check so that a cached null comes back as
                // no script without rebuilding.
                if (!validationScriptCache.ContainsKey(key))
                {
                    ValidatorScriptNode root = new ValidatorScriptNode(null);
                    // The root must point at itself before any child is added, because AddChild
                    // passes the root on and AddValidator sets the shared HasValidation flag
                    // through it.
                    root.Root = root;
                    if (!DoRenderScriptFromRule(targetType, root, new Hashtable()))
                        DoRenderScript(targetType, root, new Hashtable());

                    if (root.HasValidation)
                    {
                        StringBuilder builder = new StringBuilder();
                        root.Render(builder, serializer);
                        script = builder.ToString();
                    }
                    else  script = null;

                    validationScriptCache[key] = script;
                }
                else  script = (string)validationScriptCache[key];
                return script != null;
            }
        }

        /// <summary>
        /// Renders a standalone rule tree under the data field name. It walks only the rule and its
        /// children, with no lookup in the registered map, no cycle check and no caching.
        /// </summary>
        internal static bool RenderScriptFromRule(string dataField, ValidationRule rule, out string script, JavaScriptSerializer serializer)
        {
            if (null == rule) throw new ArgumentNullException("rule");

            ValidatorScriptNode root = new ValidatorScriptNode(dataField);
            root.Root = root;
            DoRenderScriptFromRule(root, rule);

            if (root.HasValidation)
            {
                StringBuilder builder = new StringBuilder();
                root.Render(builder, serializer);
                script = builder.ToString();
                return true;
            }
            script = null;
            return false;
        }

        /// <summary>
        /// Script counterpart of DoPrepareFromRule, with the same precedence, cycle check and false
        /// return. Script node tags are the bare child name, not a dotted path.
        /// </summary>
        private static bool DoRenderScriptFromRule(Type targetType, ValidatorScriptNode parent, Hashtable typesInUse)
        {
            ValidationRule rule = (ValidationRule)validationRuleMap[targetType];
            if (null == rule) return false;

            CheckCircularReference(targetType, typesInUse);
            typesInUse.Add(targetType, null);
            try
            {
                DoRenderScriptFromOneRule(parent, rule);

                foreach (ValidationRule childRule in rule.ChildRules)
                {
                    ValidatorScriptNode node = new ValidatorScriptNode(childRule.Name);
                    parent.AddChild(node);

                    DoRenderScriptFromOneRule(node, childRule);

                    Type memberType = childRule.ValueAccess.ValueType;
                    if (!ReflectionUtils.IsPrimitiveType(memberType))
                    {
                        if (memberType.IsArray || typeof(IEnumerable).IsAssignableFrom(memberType))
                        {
                            Type elementType = ReflectionUtils.GetArrayElementType(memberType);
                            // A collection member gets no separate element node: the element
                            // type's rule is rendered straight into the member's own node.
                            if (elementType != null) DoRenderScriptFromRule(elementType, node, typesInUse);
                        }
                        else DoRenderScriptFromRule(memberType, node, typesInUse);
                    }
                }
            }
            finally
            {
                typesInUse.Remove(targetType);
            }
            return true;
        }

        private static void DoRenderScriptFromRule(ValidatorScriptNode node, ValidationRule rule)
        {
            DoRenderScriptFromOneRule(node, rule);

            foreach (ValidationRule childRule in rule.ChildRules)
            {
                ValidatorScriptNode childNode = new ValidatorScriptNode(childRule.Name);
                node.AddChild(childNode);
                DoRenderScriptFromRule(childNode, childRule);
            }
        }

        private static void DoRenderScriptFromOneRule(ValidatorScriptNode node, ValidationRule rule)
        {
            foreach (ValidatorAttribute validatorAttribute in rule.ValidatorAttributes)
            {
                ValidatorScript script = validatorAttribute.RenderScript();
                if (script != null) node.AddValidator(script);
            }
        }

        /// <summary>
        /// Reflection fallback for scripts that mirrors DoPrepareNode, except that a collection's
        /// element type is rendered into the same parent node.
        /// </summary>
        private static void DoRenderScript(Type targetType, ValidatorScriptNode parent, Hashtable typesInUse)
        {
            CheckCircularReference(targetType, typesInUse);
            typesInUse.Add(targetType, null);
            try
            {
                DoRenderOneMemberScript(targetType, parent);

                if (targetType.IsArray || typeof(IEnumerable).IsAssignableFrom(targetType))
                {
                    Type elementType = ReflectionUtils.GetArrayElementType(targetType);
                    if (elementType != null) DoRenderScript(elementType, parent, typesInUse);
                }
                else
                {
                    BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                    foreach (PropertyInfo pi in targetType.GetProperties(flags))
                        DoRenderMemberScript(pi, pi.PropertyType, parent, typesInUse);

                    foreach (FieldInfo fi in targetType.GetFields(flags))
                        DoRenderMemberScript(fi, fi.FieldType, parent, typesInUse);
                }
            }
            finally
            {
                typesInUse.Remove(targetType);
            }
        }

        /// <summary>
        /// Same node-creation rule as DoPrepareNodeForMember: ignored members are skipped, and
        /// unmarked primitive members produce no node.
        /// </summary>
        private static void DoRenderMemberScript(MemberInfo member, Type memberType, ValidatorScriptNode parent, Hashtable typesInUse)
        {
            // 跳过扩展属性
            if (member.IsDefined(typeof(ScriptIgnoreAttribute), true)) return;

            bool primitiveType = ReflectionUtils.IsPrimitiveType(memberType);
            // 如果当前属性类型为引用类型，或者对属性应用了验证，则应用一个节点
            object[] attributes = member.GetCustomAttributes(typeof(ValidatorAttribute), false);
            ValidatorScriptNode node = null;
            if (!primitiveType || attributes.Length > 0)
            {
                node = new ValidatorScriptNode(member.Name);
                parent.AddChild(node);
            }

            if (node != null)
            {
                DoRenderOneMemberScript(node, attributes);
                // 如果当前类型不为基类类型，则需要递归地进一步分析成员属性
                if (!primitiveType) DoRenderScript(memberType, node, typesInUse);
            }
        }

        private static void DoRenderOneMemberScript(MemberInfo member, ValidatorScriptNode node)
        {
            DoRenderOneMemberScript(node, member.GetCustomAttributes(typeof(ValidatorAttribute), false));
        }

        /// <summary>
        /// An attribute whose RenderScript returns null adds no client-side validator, while the
        /// server-side tree still creates one from it.
        /// </summary>
        private static void DoRenderOneMemberScript(ValidatorScriptNode node, object[] attributes)
        {
            foreach (ValidatorAttribute attribute in attributes)
            {
                ValidatorScript script = attribute.RenderScript();
                if (script != null) node.AddValidator(script);
            }
        }
        #endregion
    }
}
