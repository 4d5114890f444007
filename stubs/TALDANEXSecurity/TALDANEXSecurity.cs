// Stand-in for the COM type library TALDANEXSecurity (SecurityServerCreatorClass), which can't be had here:
// no COM under Mono. The security server it creates is handed to the COM extension and asks nothing.
using WebAppTypes;

namespace TALDANEXSecurity
{
    public class SecurityServerClass : ISecurityServer
    {
    }

    public class SecurityServerCreatorClass
    {
        public ISecurityServer CreateServer()
        {
            return new SecurityServerClass();
        }
    }
}
