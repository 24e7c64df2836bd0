/*
 * Accepts TCP connections on a port and keeps each connected client in a sorted list keyed by its
 * remote endpoint text. The constructor starts the listener and a background accept thread. If the
 * port can't be opened, it only shows a message and no thread starts.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using System.Net;
using System.Collections.Generic;
using System.Threading;


namespace Ixveren
{
    class Server
    {
        public TcpListener listener;
        public SortedList<string, TcpClient> clients = new SortedList<string, TcpClient>();


        /// <summary>
        /// start the listening thread.
        /// </summary>
        /// <param name="port">port</param>
        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Any, port);
            try
            {
                listener.Start();
            }
            catch
            {
                MessageBox.Show("I can't start the server. The port (" + port.ToString() + ") may be used by the others.");
                return;
            }
            new Thread(listen).Start();
        }

        /// <summary>
        /// listening to the ports and making client agents if it hears information.
        /// </summary>
        void listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    // waiting on here.
                    client = listener.AcceptTcpClient();
                }
                catch
                {
                    // Leaves the loop and ends the thread once accepting throws, as happens when
                    // the listener is stopped.
                    break;
                }
                client.NoDelay = true;
                
                // clients is public and filled from this thread, so each add locks its SyncRoot,
                // and readers must take the same lock.
                lock (((System.Collections.ICollection)clients).SyncRoot)
                {
                    clients.Add(client.Client.RemoteEndPoint?.ToString() ?? "", client);
                }
            }
        }
    }

}
