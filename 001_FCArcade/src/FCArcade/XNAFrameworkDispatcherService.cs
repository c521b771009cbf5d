using System;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Xna.Framework;

namespace FCArcade
{
    /// <summary>
    /// Implements an application service that periodically calls the
    /// Microsoft.Xna.Framework.FrameworkDispatcher.Update method to enable
    /// application-level services. It is necessary when using Microsoft.Xna.Framework.Media
    /// or Microsoft.Xna.Framework.GamerServices namespaces for instance.
    /// </summary>
    public class XNAFrameworkDispatcherService : IApplicationService
    {    
        private DispatcherTimer frameworkDispatcherTimer;

        /// <summary>
        /// Constructor
        /// </summary>
        public XNAFrameworkDispatcherService()
        {
            frameworkDispatcherTimer = new DispatcherTimer();
            // 333333 ticks of 100 ns is about 33 ms, so about 30 dispatcher updates per second.
            frameworkDispatcherTimer.Interval = TimeSpan.FromTicks(333333);
            frameworkDispatcherTimer.Tick += frameworkDispatcherTimer_Tick;
            // One immediate update lets XNA services work before the first timer tick.
            FrameworkDispatcher.Update();
        }

        void frameworkDispatcherTimer_Tick(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
        }
        
        public void StartService(ApplicationServiceContext context)
        {
            // Updates run only between the application's StartService and StopService calls.
            frameworkDispatcherTimer.Start();
        }
        
        public void StopService()
        {
            frameworkDispatcherTimer.Stop();
        }
    }
}
