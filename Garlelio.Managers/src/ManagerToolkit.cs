using Garlelio.Managers.Interfaces;
using Garlelio.Managers.Mappers;
using MapsterMapper;

namespace Garlelio.Managers
{
    /// <summary>
    /// Maps through the registered Mapster mapper and reads the session id from the session
    /// manager. Taking IServiceMapper makes sure its mapping configuration is applied before the
    /// first Map call.
    /// </summary>
    public class ManagerToolkit : IManagerToolkit
    {
        private readonly IMapper _mapper;
        private readonly ISessionManager _sessionManager;

        public ManagerToolkit(IMapper mapper, ISessionManager sessionManager, IServiceMapper serviceMapper)
        {
            _mapper = mapper;
            _sessionManager = sessionManager;
        }

        public T Map<T>(object source) => _mapper.Map<T>(source);

        public string SessionId => _sessionManager.GetSessionId();
    }
}
