// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the networked object's parts. In one process there is nothing to keep in step, so the transform
// and animator views do nothing; a PhotonView knows its owner and runs RPCs on this client's copy.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>Marks a method that PhotonView.RPC may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public enum RpcTarget
    {
        All
    }

    public class PhotonView : MonoBehaviour
    {
        /// <summary>
        /// Actor number of the owner; 0 for an object of the scene, which has none. Public so that
        /// it is copied with the object.
        /// </summary>
        public int OwnerActorNr;

        /// <summary>
        /// True for an object the local player owns. An object without an owner belongs to the
        /// master client in a room, and to this client outside one.
        /// </summary>
        public bool IsMine
        {
            get
            {
                if (OwnerActorNr == 0)
                {
                    return !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;
                }
                return OwnerActorNr == PhotonNetwork.LocalPlayer.ActorNumber;
            }
        }

        /// <summary>
        /// Calls the [PunRPC] method of that name on all clients. The other clients are not in
        /// this process, so only this client's own run is left, at once.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            RunRpc(methodName, parameters);
        }

        /// <summary>
        /// Runs the method of that name marked [PunRPC] (public or not, matched by name and
        /// number of arguments) on every MonoBehaviour of this object that has it.
        /// </summary>
        internal bool RunRpc(string methodName, object[] parameters)
        {
            if (parameters == null)
            {
                parameters = new object[0];
            }
            bool found = false;
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindRpc(behaviour.GetType(), methodName, parameters.Length);
                if (method == null)
                {
                    continue;
                }
                found = true;
                try
                {
                    method.Invoke(behaviour, parameters);
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
            if (!found)
            {
                Debug.LogError("PhotonView on " + gameObject.name + " has no method \"" + methodName
                    + "\" marked with [PunRPC] that takes " + parameters.Length + " argument(s).");
            }
            return found;
        }

        static MethodInfo FindRpc(Type type, string methodName, int argumentCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(flags))
                {
                    if (method.Name == methodName && method.GetParameters().Length == argumentCount
                        && method.IsDefined(typeof(PunRPC), true))
                    {
                        return method;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Keeps a transform in step across clients in PUN; here there is one process, so nothing to do.</summary>
    public class PhotonTransformView : MonoBehaviour
    {
    }

    /// <summary>Keeps an animator in step across clients in PUN; here there is one process, so nothing to do.</summary>
    public class PhotonAnimatorView : MonoBehaviour
    {
    }
}
