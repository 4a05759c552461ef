/*
 * Registers a device token with the server. CreateAndEnqueue stores the token, and Execute sends
 * it with the device type from AppConfig.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
    class RegisterDeviceCommand : WolfServiceCommand
    {
        private string deviceToken;

        public static void CreateAndEnqueue(string deviceToken)
        {
            RegisterDeviceCommand cmd = new RegisterDeviceCommand();
            cmd.deviceToken = deviceToken;
            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.registerDevice = new ReqRegisterDevice();
            req.registerDevice.deviceToken = deviceToken;
            req.registerDevice.deviceType = AppConfig.DEVICE_TYPE;

        }
    }
}
