// Stand-in for the Eve server, which commands the home's devices and cannot be had here. It keeps
// each node the app dispatches and plays the server's reply on Answer().
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden.SceneGraph;

namespace syvelin.Eden
{
    public interface IEveClientController
    {
        void DispatchNodeValue(Base node);
    }

    public class EveClientController : IEveClientController
    {
        // Every node dispatched so far, in order.
        public readonly List<Base> dispatched = new List<Base>();

        public void DispatchNodeValue(Base node)
        {
            node.isWaitingResponse = true;
            dispatched.Add(node);
        }

        // The server's reply to each node still waiting: no longer waiting, announced as Controller.
        public void Answer()
        {
            foreach (Base node in dispatched.Where(x => x.isWaitingResponse).Distinct().ToList())
            {
                node.isWaitingResponse = false;
                node.NotifyValueChange(EChanger.Controller);
            }
        }
    }
}
