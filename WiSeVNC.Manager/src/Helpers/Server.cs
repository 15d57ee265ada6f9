/*
 * Holds a server's name as an observable value that compares by name. Two instances with the same
 * name are equal, hash alike and print as that name, so either can stand for the other in lists
 * and lookups. After construction, Rename is the only way to change the name, and it raises
 * PropertyChanged for Name so bound views refresh. Handlers live in one delegate field that the
 * event accessors update without locks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WiSeVNC.Manager.Helpers
{
    public sealed class Server : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler PropertyChangedHandler;
        private string servername = String.Empty;

        public Server() { }

        public Server(string name)
        {
            this.servername = name;
        }

        internal void Rename(string name)
        {
            // The name is replaced only while it is non-null, so a Server built with a null name
            // keeps it and raises no event.
            if (this.servername != null)
            {
                this.servername = name;
                this.RaisePropertyChanged("Name");
            }
        }

        public string Name
        {
            get
            {
                return this.servername;
            }
        }

        public static bool operator ==(Server lhs, Server rhs)
        {
            // Two null references are equal; exactly one null is unequal.
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null))
                return true;

            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                return false;

            // String equality is ordinal, so "Srv" and "srv" are different servers.
            return lhs.servername == rhs.servername;
        }

        public static bool operator !=(Server lhs, Server rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            // Uses the same name as equality, so equal servers always share a hash code.
            return this.Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Server that = obj as Server;

            // This goes through the overloaded operator, which is true here only when the cast
            // failed or obj was null.
            if (that == null)
                return false;

            return this == that;
        }

        public override string ToString()
        {
            return this.Name;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this.PropertyChangedHandler;
                PropertyChangedEventHandler comparand;
                // Combine builds a new delegate. CompareExchange stores it only if the field still
                // holds comparand; otherwise the loop retries with what another thread stored, so
                // concurrent subscriptions are not lost.
                do
                {
                    comparand = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedHandler, newHandler, comparand);
                }
                while ((object)handler != comparand);
            }
            remove
            {
                PropertyChangedEventHandler handler = this.PropertyChangedHandler;
                PropertyChangedEventHandler comparand;
                // Same retry loop as add, with Remove so a concurrent change is not overwritten.
                do
                {
                    comparand = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedHandler, newHandler, comparand);
                }
                while ((object)handler != comparand);
            }
        }

        #region Helpers

        private void RaisePropertyChanged(string name)
        {
            if (this.PropertyChangedHandler != null)
            {
                this.PropertyChangedHandler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
