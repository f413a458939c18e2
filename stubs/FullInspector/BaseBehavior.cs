// Stand-in for Full Inspector: BaseBehavior is a plain MonoBehaviour; the host sets its fields directly.
using System;
using UnityEngine;

namespace FullInspector
{
    public class BaseBehavior : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class InspectorCommentAttribute : Attribute
    {
        public string Comment;

        public InspectorCommentAttribute(string comment)
        {
            Comment = comment;
        }
    }
}
