/*
 * Manages one cached WCF client channel of contract type T for a derived class. The expected order
 * is LoadMetadata to obtain an endpoint, then Initialize with that endpoint so the derived class
 * can build its factory, then GetChannel, then CloseChannel. GetChannel creates the channel on
 * first use and reuses it afterwards. The abstract members leave channel creation, factory setup,
 * metadata loading and cloning to the derived class.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

namespace DSS.AutoSigner.Service.Channel
{
    internal abstract class DssChannelBase<T> : IDssChannelFactory<T>
        where T : class
    {

        /// <summary>
        /// Backs IsChannelUpdated. It is marked volatile so a value written on one thread is read
        /// fresh by GetChannel on another.
        /// </summary>
        volatile bool isChannelUpdated = false;

        /// <summary>
        /// Признак того, что канал был инициализирован.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Признак того, что канал был обновлен.
        /// </summary>
        protected bool IsChannelUpdated
        {
            get
            {
                return isChannelUpdated;
            }

            set
            {
                isChannelUpdated = value;
            }
        }

        /// <summary>
        /// Канал взаимодействия.
        /// </summary>
        protected T Channel { get; set; }

        /// <summary>
        /// Фабрика канала взаимодействия.
        /// </summary>
        protected ChannelFactory<T> InnerChannelFactory { get; set; }



        /// <summary>
        /// Загружает метаданные из указанного сервиса.
        /// </summary>
        /// <param name="svsAddress">Адрес сервиса.</param>
        /// <param name="serviceEndpoint">Конечная точка сервиса.</param>
        public virtual void LoadMetadata(string svsAddress, out ServiceEndpoint serviceEndpoint)
        {
            serviceEndpoint = LoadServiceMetadata(svsAddress);
        }

        /// <summary>
        /// Инициализация канала взаимодействия.
        /// </summary>
        /// <param name="serviceEndpoint">Конечная точка SVS.</param>
        public void Initialize(ServiceEndpoint serviceEndpoint)
        {
            // IsInitialized is set only after InitializeInternal returns. If that call throws, a
            // later Initialize runs it again; once the flag is set, further calls do nothing.
            if (IsInitialized)
            {
                return;
            }

            InitializeInternal(serviceEndpoint);
            IsInitialized = true;
        }

        TChannel IDssChannelFactory.GetChannel<TChannel>()
        {
            // The as cast returns null instead of throwing when the channel cannot be viewed as
            // TChannel.
            return GetChannel() as TChannel;
        }

        /// <summary>
        /// Возвращает текущий канал.
        /// </summary>
        public T GetChannel()
        {
            // The first call creates the channel and later calls reuse it. When IsChannelUpdated
            // is true, a new channel replaces the cached one and the flag is cleared. The replaced
            // channel is not closed here.
            if (Channel == null)
            {
                Channel = GetChannelInternal();
            }
            else
            {
                if (!IsChannelUpdated)
                {
                    return Channel;
                }

                Channel = GetChannelInternal();
                IsChannelUpdated = false;
            }

            return Channel;
        }

        /// <summary>
        /// Закрывает текущий канал взаимодействия.
        /// </summary>
        public void CloseChannel()
        {
            CloseChannelInternal(Channel as ICommunicationObject);
            // Clearing the reference makes the next GetChannel create a new channel.
            Channel = default(T);
        }

        protected virtual void CloseChannelInternal(ICommunicationObject channelObj)
        {
            if (channelObj == null || channelObj.State == CommunicationState.Closed)
            {
                return;
            }

            // A CommunicationException from Close triggers Abort, so the channel is still torn
            // down. Other exception types propagate to the caller.
            try
            {
                channelObj.Close();
            }
            catch (CommunicationException)
            {
                channelObj.Abort();
            }
        }

        public abstract void InitializeInternal(ServiceEndpoint serviceEndpoint);

        public abstract object Clone();

        protected abstract T GetChannelInternal();

        protected abstract ServiceEndpoint LoadServiceMetadata(string svsAddress);
    }
}
