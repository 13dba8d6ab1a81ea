using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Zachytava urcite windows zpravy
    /// 
    /// Pokud zacneme zachytavat nejakou zpravu pod pouzitim metody StartCatching, potom
    /// v dobe kdy je tato zprava zachycena se vyvola event MessageCatched. Je tedy 
    /// dobre si uvedomit, ze pokud se nedojde k zavolani metody StopCatching(a my ji
    /// najcenici zpravu zachytime), budeme dostavat eventy MessageCatched pokazde kdyz 
    /// je v aplikaci ktera bezi ve stejnem threadu jako objekt typu MessageCatcher zpracovana
    /// zachycena zprava.
    /// 
    /// Pokud objekt vytvorime v threadu v jakem bezi my hlavni aplikaci a 
    /// zachytavat budeme windows zpravy nemusime zalesovat parametr Invoker.
    /// </summary>
    public class MessageCatcher : IMessageFilter
    {
        /// <summary>
        /// Zprava o tom, ze doslo k zachyceni zpravy
        /// </summary>
        public class MessageCatched_EventArgs : EventArgs
        {
            /// <summary>
            /// Zachycena zprava
            /// </summary>
            protected Message _CatchedMessage;
            /// <summary>
            /// Wraps the message as passed to PreFilterMessage; Message is a struct, so the handler
            /// receives a copy.
            /// </summary>
            public MessageCatched_EventArgs(Message CatchedMessage)
            {
                _CatchedMessage = CatchedMessage;
            }
            public Message CatchedMessage { get { return _CatchedMessage; } } 
        }
        /// <summary>
        /// Kody zprav, ktere budou vyhledavany, pokud dojde k nalezeni zpravy, vyvola se udalost
        /// </summary>
        protected List<int> _MessagesToCatch;
        /// <summary>
        /// Synchronizace pristupu k _MessagesToCatch
        /// </summary>
        protected object _LockObject;


        /// <summary>
        /// Udava, zda byl filtr registrovan k zachytavani zprav
        /// </summary>
        protected bool _Registered;
        /// <summary>
        /// Control, na jehoz threadu se registruje filtr
        /// </summary>
        protected Control _Invoker;

        /// <summary>
        /// Udalost, ktera se vyvola pokud doslo k nalezeni zpravy
        /// </summary>
        public event EventHandler<MessageCatched_EventArgs> MessageCatched;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="Invoker">Na thread tohoto controlu se vola registrace filtru; pokud je null, registruje se na aktualnim threadu.</param>
        public MessageCatcher(Control Invoker)
        {
            _Invoker = Invoker;
            _LockObject = new object();
            _MessagesToCatch = new List<int>();
        }
        /// <summary>
        /// Zahajeni odchytavani dane zpravy.
        /// 
        ///  Pokud byl filtr zaregistrovan a nebylo zavolano StopCatching, je
        ///  mozno tuto metodu s dalsim parametrem znovu zavolat a znovu se nic registrovat nebude.
        /// 
        /// Jedno zavolani StopCatching ukonci odchytavani vsech zprav.
        /// </summary>
        /// <param name="MessageToCatch">Zpráva, která bude odchytávána</param>
        public void StartCatching(int MessageToCatch)
        {
            lock (_LockObject)
            {
                // Duplicates are added without a check; one StopCatching still removes every
                // entry, so repeated codes need no matching number of stops.
                _MessagesToCatch.Add(MessageToCatch);
                // The filter is registered once, whatever the number of codes; registering again
                // would raise MessageCatched twice for each message.
                if (!_Registered)
                {
                    if (_Invoker == null)
                        RegisterMessageFilter();
                    else
                        _Invoker.Invoke(new MethodInvoker(RegisterMessageFilter));
                    _Registered = true;
                }
            }
        }
        /// <summary>
        /// Ukončení odchytávání zpráv
        /// </summary>
        public void StopCatching()
        {
            bool WasRegistered;
            lock (_LockObject)
            {
                WasRegistered = _Registered;
                _Registered = false;
                // The list is cleared even when nothing was registered, so stopping is harmless to
                // call repeatedly.
                _MessagesToCatch.Clear();
            }
            // Unregistering has to run on the same thread that registered the filter, hence
            // the same choice between a direct call and Invoke.
            if (WasRegistered)
            {
                if (_Invoker == null)
                    UnregisterMessageFilter();
                else
                    _Invoker.Invoke(new MethodInvoker(UnregisterMessageFilter));
            }
        }
        /// <summary>
        /// Volana metoda, kdy je obdrzena windows zprava viz napoveda .NET k tomuto rozhrani
        /// </summary>
        /// <param name="Message">Windows zprava</param>
        /// <returns>
        /// Pokud je zprava zachytavana, vraci True, jinak false
        /// </returns>
        public bool PreFilterMessage(ref Message Message)
        {
            bool MessageReported = false;

            lock (_LockObject)
            {
                // The lock covers only the lookup, so the event is raised outside it and a handler
                // may call StartCatching or StopCatching without blocking on this lock.
                if (_MessagesToCatch.Contains(Message.Msg))
                    MessageReported = true;
            }

            if (MessageReported)
            {                
                // Handlers run on the thread that pumps messages, not on the thread that called
                // StartCatching.
                if (MessageCatched != null)
                {
                    MessageCatched(this, new MessageCatched_EventArgs(Message));
                }
                // Returning true removes the message from the loop, so no window on this thread
                // ever receives a caught message.
                return true;
            }
            else
                return false;

        }
        /// <summary>
        /// Registrace filtru pro kontrolu zachytavanych zprav
        /// </summary>
        protected void RegisterMessageFilter()
        {
            Application.AddMessageFilter(this);
        }
        /// <summary>
        /// Zruseni filtru pro kontrolu zpravy, kterou budeme zachytavat.
        /// </summary>
        protected void UnregisterMessageFilter()
        {
            Application.RemoveMessageFilter(this);
        }
    }
}
