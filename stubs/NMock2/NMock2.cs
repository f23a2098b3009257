// A stand-in for the NMock2 mocking library, written for this project's fixtures: only what they
// call (Mockery.NewMock, Expect.Once.On(mock).GetProperty(name).Will(Return.Value(v)) and
// VerifyAllExpectationsHaveBeenMet). Mocks of interfaces are transparent proxies of a RealProxy;
// an unexpected call or an expectation not met throws ExpectationException.
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;

namespace NMock2
{
    [Serializable] // Mono's remoting wrapper serializes what the proxy throws
    public class ExpectationException : Exception
    {
        public ExpectationException(string message) : base(message) { }
        protected ExpectationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public interface IAction
    {
        object Invoke();
    }

    public static class Return
    {
        public static IAction Value(object value) { return new ValueAction(value); }

        private class ValueAction : IAction
        {
            private readonly object value;
            public ValueAction(object value) { this.value = value; }
            public object Invoke() { return value; }
        }
    }

    public static class Expect
    {
        /// <summary>
        /// Only Once is offered here, whereas NMock2's Expect also has Never, AtLeastOnce, Exactly
        /// and range counts; each Once expectation answers one call and then stops matching.
        /// </summary>
        public static ExpectationBuilder Once { get { return new ExpectationBuilder(1); } }
    }

    public class ExpectationBuilder
    {
        internal readonly int Count;
        internal int Calls;
        internal MockProxy Mock;
        internal string Method;
        internal IAction Action;

        internal ExpectationBuilder(int count) { Count = count; }

        public ExpectationBuilder On(object mock)
        {
            Mock = RemotingServices.IsTransparentProxy(mock) ? RemotingServices.GetRealProxy(mock) as MockProxy : null;
            if (Mock == null) throw new ArgumentException("not a mock: " + mock);
            Mock.Mockery.Expectations.Add(this);
            return this;
        }

        /// <summary>
        /// Only property getters can be expected in this stub; NMock2 also lets a test expect a
        /// method, a property setter or an event, and match arguments with With, which this stub
        /// never compares.
        /// </summary>
        public ExpectationBuilder GetProperty(string name)
        {
            Method = "get_" + name;
            return this;
        }

        public void Will(IAction action) { Action = action; }

        public override string ToString() { return Mock.Name + "." + Method + " expected " + Count + " time(s), called " + Calls; }
    }

    public class Mockery
    {
        internal readonly List<ExpectationBuilder> Expectations = new List<ExpectationBuilder>();

        public T NewMock<T>()
        {
            return (T)new MockProxy(this, typeof(T)).GetTransparentProxy();
        }

        public void VerifyAllExpectationsHaveBeenMet()
        {
            foreach (ExpectationBuilder e in Expectations)
                if (e.Calls < e.Count) throw new ExpectationException("not all expected invocations were performed: " + e);
        }
    }

    internal class MockProxy : RealProxy
    {
        internal readonly Mockery Mockery;
        internal readonly string Name;

        internal MockProxy(Mockery mockery, Type type) : base(type)
        {
            Mockery = mockery;
            Name = type.Name;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            ExpectationBuilder e = Mockery.Expectations.Find(x => x.Mock == this && x.Method == call.MethodName && x.Calls < x.Count);
            if (e == null)
                throw new ExpectationException("unexpected invocation of " + Name + "." + call.MethodName);
            e.Calls++;
            return new ReturnMessage(e.Action == null ? null : e.Action.Invoke(), null, 0, call.LogicalCallContext, call);
        }
    }
}
