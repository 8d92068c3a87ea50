using System;
using System.Collections.Generic;
using System.Linq;
using Pelrevan.CONEXIOD;
using System.Resources;
using Diagnostics.Logging.Applet;
using Pelrevan.Communication.VCP;
using System.Text;
using System.Globalization;
using System.Threading;

namespace CommandInterfaceConexIOD
{
    public class ConexIOD
    {
        #region private attributes

        ResourceManager m_resManager;
        private string m_logSource = "CommandInterface";
        private VCPWrap m_COM;
        private Log m_logData;
        private string m_getResourceCmdStr = string.Empty;
        private string m_getResourceResponseStr = string.Empty;

        #endregion
        #region public attributes

        public const string QMark = "?";
        /// <summary>
        /// Every public method returns one of these two values, apart from Open and Close, which
        /// can pass through the port's own codes.
        /// </summary>
        public const int SUCCESS = 0;
        public const int FAILURE = -1;

        // Commands
        public const string CMD_CA = "CA"; //Get/Set analog output 1
        public const string CMD_CB = "CB"; //Get/Set analog output 2
        public const string CMD_CI = "CI"; //Get/Set analog inputs mode
        public const string CMD_CO = "CO"; //Get/Set analog outputs mode
        public const string CMD_GA = "GA"; //Get/Set DAC1 gain
        public const string CMD_GB = "GB"; //Get/Set DAC2 gain
        public const string CMD_ID = "ID"; //Get/Set identifier
        public const string CMD_IX = "IX"; //Get/Set ADC offset
        public const string CMD_IY = "IY"; //Get/Set ADC offset
        public const string CMD_LF = "LF"; //Get/Set calibration frequency
        public const string CMD_OA = "OA"; //Get/Set DAC1 offset
        public const string CMD_OB = "OB"; //Get/Set DAC2 offset
        public const string CMD_PX = "PX"; //Get/Set ADC gain and offset
        public const string CMD_PY = "PY"; //Get/Set ADC gain and offset
        public const string CMD_PW = "PW"; //Get/Set Power at startup
        public const string CMD_RA = "RA"; //Get raw Analog inputs
        public const string CMD_RB = "RB"; //Get digital inputs
        public const string CMD_RC = "RC"; //Get corrected analog inputs
        public const string CMD_RS = "RS"; //Reset
        public const string CMD_RS485 = "RS##"; //RS485 test
        public const string CMD_SA = "SA"; //Set controller address
        public const string CMD_SB = "SB"; //Get/Set digital outputs
        public const string CMD_TB = "TB"; //Get error message
        public const string CMD_TE = "TE"; //Get command error string
        public const string CMD_TS = "TS"; //Get controller status
        public const string CMD_VE = "VE"; //Get controller firmware version
        public const string CMD_ZT = "ZT"; //Get all settings


        #endregion
        #region Controller Errors
        // Controller errors

        // Bit D1
        private const int Error_D1 = 0x0001;
        private const int Error_D2 = 0x0002;
        private const int Error_D3 = 0x0004;
        private const int Error_D4 = 0x0008;

        // Bit C1
        // Bit C4
        private const int Error_C1 = 0x0010; // Reserved for application error detection
        private const int Error_C2 = 0x0020; // Reserved for application error detection
        private const int Error_C3 = 0x0040; // Reserved for application error detection
        private const int Error_C4 = 0x0080; // Reserved for application error detection
        // Bit B1
        private const int Error_B1 = 0x0100;
        private const int Error_B2 = 0x0200;
        private const int Error_B3 = 0x0400;
        private const int Error_B4 = 0x0800;
        // Bit A1

        private const int Error_A1 = 0x1000;
        private const int Error_A2 = 0x2000;
        private const int Error_A3 = 0x4000;
        private const int Error_A4 = 0x8000;

        #endregion
        #region Constructors

        /// <summary>
        /// This is a public field, so it must be set before OpenInstrument to take effect.
        /// </summary>
        public int USB_BAUDRATE = 921600;
        //Create event to managed device discovery 
        private AutoResetEvent m_EventDiscoverInstrument = new AutoResetEvent(false);
        public ConexIOD()
        {
            // Both constructors load the same resource set. The two strings below frame every
            // traced command and reply in the log.
            m_resManager = new ResourceManager("Pelrevan.CONEXIOD.ResourceConexIOD", typeof(ResourceConexIOD).Assembly);
            m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
            m_getResourceResponseStr = m_resManager.GetString("Info_end_CMD");
            // The default constructor writes to its own log file. The other constructor uses the
            // log passed in.
            m_logData = LogManager.Instance.GetLog("ConexIODCommandInterface.log");
            m_COM = new VCPWrap();
        }

        public ConexIOD(Log logData)
        {
            m_resManager = new ResourceManager("Pelrevan.CONEXIOD.ResourceConexIOD", typeof(ResourceConexIOD).Assembly);
            m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
            m_getResourceResponseStr = m_resManager.GetString("Info_end_CMD");
            m_logData = logData;
            m_COM = new VCPWrap();
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Initialize intruments
        /// </summary>
        /// <param name="strDeviceKey">Device keys to initialize</param>
        /// <returns></returns>
        public int OpenInstrument(string strDeviceKey)
        {
            // Exceptions from the port are logged and turned into FAILURE. Other return codes from
            // Open pass through unchanged.
            try
            {
                return m_COM.Open(strDeviceKey, USB_BAUDRATE);
            }
            catch (Exception e)
            {
                m_logData.Error(m_logSource, String.Format("Exception in OpenInstrument {0}", e.ToString()));
            }
            return FAILURE;

        }

        /// <summary>
        /// Close the USB port
        /// </summary>
        /// <returns></returns>
        public int CloseInstrument()
        {
            // Same handling as Open: exceptions become FAILURE after logging.
            try
            {
                return m_COM.Close();
            }
            catch (Exception e)
            {
                m_logData.Error(m_logSource, String.Format("Exception in CloseInstrument {0}", e.ToString()));
            }
            return FAILURE;
        }

        /// <summary>
        /// This is a static lookup on the port wrapper and needs no open port.
        /// </summary>
        public string[] GetDevices()
        {
           return VCPWrap.GetInstruments();
        }

        /// <summary>
        /// Execute the instrument command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        /// <param name="stage"></param>
        /// <returns></returns>
        public int WriteToInstrument(string command, ref string response, int stage)
        {
            // Commands are matched in upper case only, so the uppercased text is what gets sent
            // and compared with the reply.
            command = command.ToUpper();

            // Unknown text is never sent to the port. The match is by substring, so any text
            // holding a known two-letter mnemonic anywhere passes.
            if (IsConexIODCommand(command))
            {
                StringBuilder strResponse = new StringBuilder("");
                // Set commands and resets get no reply to read, so they are only written, and
                // success depends only on the port's return code.
                if (IsOnlyWriteCommand(command))
                {
                    int ret = m_COM.Write(command);
                    if (ret != SUCCESS)
                        return FAILURE;
                    else
                        return SUCCESS;
                }

                // Sending Query Command
                m_COM.Query(command, ref strResponse);

                // The device echoes the address and mnemonic without the question mark. For
                // example "1CA?" is cut to "1CA" so it can be found in a reply such as "1CA2.5".
                if (command.Contains(QMark))
                {
                    var index = command.IndexOf(QMark);
                    if (index != -1)
                        command = command.Substring(0, index);
                }
                // The reply is handed back to the caller even when the method then returns
                // FAILURE, so the caller can still see the raw text.
                response = strResponse.ToString();
                // A reply to ZT is not checked for an echo, so any reply to it counts as success.
                if (command.Contains(CMD_ZT))
                    return SUCCESS;
                // Success means only that the reply contains the uppercased command text. The
                // value itself is not checked.
                if (response.Contains(command))
                    return SUCCESS;
                else
                    return FAILURE;

            }
            else
            {
                // Rejected commands are logged at Info level, and the resource text is returned as
                // the response.
                response = m_resManager.GetString("Error_004");
                m_logData.Info(m_logSource, String.Format("Error in WriteToInstrument {0}", response));
                return FAILURE;
            }
        }

        /// <summary>
        /// Command <CA> Get Analog Output 1 intensity 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInput1">[out] Analog intensity 1 (double) in [0, 4]</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occurred, otherwise 0.</returns>          
        public int CA_Get(int controllerAddress, out double AnalogInput1, out string errstring)
        {
            errstring = string.Empty;
            // double.MinValue marks "not read" when the query fails before decoding.
            AnalogInput1 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_CA);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            // Both checks guard the decode. The return value depends only on the error text, so a
            // reply that passes the echo check but fails to parse still returns SUCCESS, with 0.0
            // in the output.
            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out AnalogInput1);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CA> Set Analog Output 1 intensity
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInput1">[in] Analog intensity 1 (double) in [0, 4]</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int CA_Set(int controllerAddress, double AnalogInput1, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // The invariant culture writes 2.5 as "2.5" on every machine. A comma decimal would
            // not match the device's format. For example address 1 and 2.5 give "1CA2.5".
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_CA, AnalogInput1);
            string request = strRequest.ToString();

            // Set commands read no reply, so only the port return code is checked.
            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CB> Get Analog Output 2 intensity 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInput2">[out] Analog intensity 2 (double) in [0, 4]</param>    
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>        
        public int CB_Get(int controllerAddress, out double AnalogInput2, out string errstring)
        {
            errstring = string.Empty;
            AnalogInput2 = double.MinValue;
            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_CB);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out AnalogInput2);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CB> Set Analog Output 2 intensity
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInput2">[in] Analog intensity 2 (double) in [0, 4]</param>   
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>        
        public int CB_Set(int controllerAddress, double AnalogInput2, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_CB, AnalogInput2);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CI> Get Analog inputs value return mode
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInputsMode">[out] analog inputs return mode (integer) 0 = Raw only, 1 = Corrected and Raw</param>   
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>     
        public int CI_Get(int controllerAddress, out int AnalogInputsMode, out string errstring)
        {
            errstring = string.Empty;
            // int.MinValue marks "not read" if the query or the parse fails.
            AnalogInputsMode = int.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_CI);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out AnalogInputsMode);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CI> Set Analog inputs value return mode
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogInputsMode">[in] analog inputs return mode (integer) 0 = Raw only, 1 = Corrected and Raw</param>   
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>    
        public int CI_Set(int controllerAddress, int AnalogInputsMode, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_CI, AnalogInputsMode);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CO> Get Analog output mode 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogOutputsMode">[out] Analog ouput mode (integer) 0 = OUT1 only, 1 = OUT1 and OUT2</param>  
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int CO_Get(int controllerAddress, out int AnalogOutputsMode, out string errstring)
        {
            errstring = string.Empty;
            AnalogOutputsMode = int.MinValue;


            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_CO);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out AnalogOutputsMode);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <CO> Set Analog output mode 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="AnalogOutputsMode">[in] Analog ouput mode (integer) 0 = OUT1 only, 1 = OUT1 and OUT2</param>  
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>    
        public int CO_Set(int controllerAddress, int AnalogOutputsMode, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_CO, AnalogOutputsMode);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <GA> Get  Value in DAC of gain of channel 1 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainDAC1">[out] Gain DAC1 (real)</param>    
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int GA_Get(int controllerAddress, out double GainDAC1, out string errstring)
        {
            errstring = string.Empty;
            GainDAC1 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_GA);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out GainDAC1);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <GA> Set  Value in DAC of gain of channel 1
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainDAC1">[in] Gain DAC1 (real)</param>       
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>        
        public int GA_Set(int controllerAddress, double GainDAC1, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_GA, GainDAC1);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <GB> Get Value in DAC of gain of channel 2
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainDAC2">[out] Gain DAC2 (real)</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int GB_Get(int controllerAddress, out double GainDAC2, out string errstring)
        {
            errstring = string.Empty;
            GainDAC2 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_GB);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out GainDAC2);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <GB> Set Value in DAC of gain of channel 2
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainDAC2">[in] Gain DAC2 (real)</param>    
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int GB_Set(int controllerAddress, double GainDAC2, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_GB, GainDAC2);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <ID> Get controller's identifier 
        /// Request controller's identifier
        /// Format: string, no special character or space. Pattern is “INSTRUMENTNAME.DESCRIPTIONSTRING”
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Identifier">[out] Controller's identifier (Instrument name and description to label the controller "CONTROLLERNAME.USERDEFINEDNAME")</param>       
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>     
        public int ID_Get(int controllerAddress, out string Identifier, out string errstring)
        {
            errstring = string.Empty;
            Identifier = string.Empty;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_ID);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeStringFromResponse(commandString, responseString, out Identifier);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <ID> Set controller's identifier 
        /// Write controller's identifier
        /// Format: string, no special character (especially no " ") 
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Identifier">[in]Controller's identifier (Instrument name and description to label the controller "CONTROLLERNAME.USERDEFINEDNAME")</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>         
        public int ID_Set(int controllerAddress, string Identifier, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // The identifier is appended as given, with no check for spaces or special characters.
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_ID, Identifier);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <IX> Get Offset for ADC on channel 1
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetADC1">[out] Offset for ADC on channel 1</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int IX_Get(int controllerAddress, out double OffsetADC1, out string errstring)
        {
            errstring = string.Empty;
            OffsetADC1 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_IX);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out OffsetADC1);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <IX> Set Offset for ADC on channel 1
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetADC1">[in] Offsetfor ADC on channel 1</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int IX_Set(int controllerAddress, double OffsetADC1, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_IX, OffsetADC1);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <IY> Get Offset for ADC on channel 2
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetADC2">[out] Offset for ADC on channel 2</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int IY_Get(int controllerAddress, out double OffsetADC2, out string errstring)
        {
            errstring = string.Empty;
            OffsetADC2 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_IY);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out OffsetADC2);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <IY> Set Offset for ADC on channel 2
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetADC2">[in] Offset DAC for ADC on channel 2</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int IY_Set(int controllerAddress, double OffsetADC2, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_IY, OffsetADC2);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <LF> Get Frequency of the sinusoidal signal generating the circular 
        /// calibration trajectory when the stage is moving at constant speed
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Frequency">[out] Frequency (real)</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int LF_Get(int controllerAddress, out double Frequency, out string errstring)
        {
            errstring = string.Empty;
            Frequency = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_LF);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out Frequency);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <LF> Set Frequency of the sinusoidal signal 
        /// generating the circular calibration trajectory when 
        /// the stage is moving at constant speed
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Frequency">[in] Frequency (real)</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns> 
        public int LF_Set(int controllerAddress, double Frequency, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_LF, Frequency);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <OA> Get Offset for DAC on channel 1 
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetDAC1">[out] Offset DAC for DAC on channel 1</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int OA_Get(int controllerAddress, out double OffsetDAC1, out string errstring)
        {
            errstring = string.Empty;
            OffsetDAC1 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_OA);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out OffsetDAC1);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <OA> Set  Offset for DAC on channel 1
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetDAC1">[in] Offset DAC for DAC on channel 1</param>       
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int OA_Set(int controllerAddress, double OffsetDAC1, out string errstring)
        {
            errstring = string.Empty;

            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_OA, OffsetDAC1);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <OB> Get Offset for DAC on channel 2
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetDAC2">[out] Offset for DAC on channel 2</param>       
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int OB_Get(int controllerAddress, out double OffsetDAC2, out string errstring)
        {
            errstring = string.Empty;
            OffsetDAC2 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_OB);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out OffsetDAC2);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <OB> Set  Offset for DAC on channel 2
        /// Format: real
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="OffsetDAC2">[in] Offset for DAC on channel 2</param>       
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>     
        public int OB_Set(int controllerAddress, double OffsetDAC2, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_OB, OffsetDAC2);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PX> Get Gain and Offset for ADC on channel 1
        /// Format: IntegerGain,IntegerOffsetADC
        /// Gain = integer (-FF ~ +FF)
        /// Offset = integer/ Offset for ADC (-FFFF ~ +FFFF)
        /// Example: PX F,F
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainADC1">[out] Gain for ADC on channel 1</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int PX_Get(int controllerAddress, out double GainADC1, out string errstring)
        {
            errstring = string.Empty;
            GainADC1 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PX);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out GainADC1);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PX> Set Gain and Offset for ADC on channel 1
        /// Format: Gain,GainADC1,OffsetADC1
        /// Gain = integer (-FF ~ +FF)
        /// OffsetADC1 = integer/ Offset for ADC (-FFFF ~ +FFFF)
        /// Example: PX F,0,0
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainADC1">[in] Gain for ADC1</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>    
        public int PX_Set(int controllerAddress, double GainADC1, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_PX, GainADC1);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PY> Get Gain and Offset for ADC on channel 2
        /// Format: FloatGain,FloatOffsetADC
        /// Gain = integer (-FF ~ +FF)
        /// Offset = integer/ Offset for ADC (-FFFF ~ +FFFF)
        /// Example: PX F,F
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainADC2">[out] Gain for ADC on channel 2</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>     
        public int PY_Get(int controllerAddress, out double GainADC2, out string errstring)
        {
            errstring = string.Empty;
            GainADC2 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PY);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeDoubleFromResponse(commandString, responseString, out GainADC2);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PY> Set Gain and Offset for ADC on channel 2
        /// Format: FloatGain,FloatOffsetADC
        /// Gain = integer (-FF ~ +FF)
        /// Offset = integer/ Offset for ADC (-FFFF ~ +FFFF)
        /// Example: PX F,F
        /// Stored in EEPROM
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="GainADC2">[in] Gain for ADC on channel 2</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int PY_Set(int controllerAddress, double GainADC2, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_PY, GainADC2);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PW> Get Power at startup
        /// Format: integer
        ///        0 = Power at startup is low
        ///        1 = Power at startup is high
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="State">[out] Power at startup state (integer) 0 = low, 1 = high</param>        
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int PW_Get(int controllerAddress, out int State, out string errstring)
        {
            errstring = string.Empty;
            State = int.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PW);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out State);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <PW> Set Power at startup
        /// Format: integer
        ///        0 = Power at startup is low
        ///        1 = Power at startup is high
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="State">[in] Power at startup state (integer) 0 = low, 1 = high</param>     
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int PW_Set(int controllerAddress, int State, out string errstring)
        {
            errstring = string.Empty;
            StringBuilder strRequest = new StringBuilder();
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_PW, State);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <RA> Get Raw Analog inputs value
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="RawAnalogInput1">[out] Raw analog Input 1 (double)</param>     
        /// <param name="RawAnalogInput2">[out] Raw analog Input 2 (double)</param> 
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int RA(int controllerAddress, out double RawAnalogInput1, out double RawAnalogInput2, out string errstring)
        {
            errstring = string.Empty;
            RawAnalogInput1 = double.MinValue;
            RawAnalogInput2 = double.MinValue;
            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_RA);
            // RA is a query-only command and is sent without "?".
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            // The split is done only on a clean reply. Otherwise the array stays empty and the
            // error text already set is kept.
            string[] responseTable = new string[0];
            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                // For example "1RA1.2,3.4" splits into "1RA1.2" and "3.4". The first part loses
                // "1RA" through the decode step. The second part has no 'A', so it is parsed
                // whole.
                responseTable = responseString.Split(',');
            }

            // Exactly two comma-separated values are required. Any other count makes the raw reply
            // the error text, so the method returns FAILURE.
            if (responseTable.Length == 2)
            {
                decodeDoubleFromResponse(commandString, responseTable[0].Trim(), out RawAnalogInput1);
                decodeDoubleFromResponse(commandString, responseTable[1].Trim(), out RawAnalogInput2);
            }
            else if (string.IsNullOrEmpty(errstring))
            {
                errstring = responseString;
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;

        }
        /// <summary>
        /// Command <RB> Get Digital inputs value
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="DigitalInputs">[out] 8-bit digital inputs value (integer)</param> 
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int RB(int controllerAddress, out int DigitalInputs, out string errstring)
        {
            errstring = string.Empty;
            DigitalInputs = int.MinValue;
            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_RB);
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out DigitalInputs);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <RC> Get Corrected Analog inputs value <Only avalaible in CONFIGURATION state>
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="CorrectedAnalogInput1">[out] analog input 1 (corrected, volt) (double) [4.5, 11]</param>     
        /// <param name="CorrectedAnalogInput2">[out] analog input 2 (corrected, volt) (double) [4.5, 11]</param>  
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int RC(int controllerAddress, out double CorrectedAnalogInput1, out double CorrectedAnalogInput2, out string errstring)
        {
            errstring = string.Empty;
            CorrectedAnalogInput1 = double.MinValue;
            CorrectedAnalogInput2 = double.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_RC);
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            // Same layout as RA. For example "1RC4.6,10.2" gives "1RC4.6" and "10.2", and the
            // decode step strips up to the first 'C'.
            string[] responseTable = new string[0];
            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                responseTable = responseString.Split(',');
            }

            // Anything but two values turns the reply into the error text.
            if (responseTable.Length == 2)
            {
                decodeDoubleFromResponse(commandString, responseTable[0].Trim(), out CorrectedAnalogInput1);
                decodeDoubleFromResponse(commandString, responseTable[1].Trim(), out CorrectedAnalogInput2);
            }
            else if (string.IsNullOrEmpty(errstring))
            {
                errstring = responseString;
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <RS> Reset Master and Slave(s) 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int RS(int controllerAddress, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // A reset carries no value: address 1 sends just "1RS".
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}",
                                controllerAddress.ToString(), CMD_RS);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <RS##> Test RS-485 communication
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address[1, 31]</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int RS485(int controllerAddress, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // Sends address plus "RS##", for example "3RS##", as a bare write.
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}",
                                controllerAddress.ToString(), CMD_RS485);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }

        /// <summary>
        /// Command <SA> Get Controller address 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Adress">[out] Adress for current controller (integer) [0, 31]</param>         
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>   
        public int SA_Get(int controllerAddress, out int Adress, out string errstring)
        {
            errstring = string.Empty;
            Adress = int.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_SA);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out Adress);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <SA> Set Controller address 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Adress">[in] Adress for current controller (integer) [0, 31]</param>    
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int SA_Set(int controllerAddress, int Adress, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // The command is sent to the current address, and the new address follows as the
            // value. For example "1SA2" sends the new address 2 to controller 1.
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_SA, Adress);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <SB> Get Digital outputs (8-bit value, integer) 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="DigitalOutputs">[out] Digital outputs (8-bit value, integer) [0, 255]</param>      
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int SB_Get(int controllerAddress, out int DigitalOutputs, out string errstring)
        {
            errstring = string.Empty;
            DigitalOutputs = int.MinValue;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_SB);
            string actualCommand = commandString;
            actualCommand = actualCommand + QMark;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeIntegerFromResponse(commandString, responseString, out DigitalOutputs);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <SB> Set Digital outputs
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="DigitalOutputs">[in] Digital outputs (8-bit value, integer) [0, 255]</param> 
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>      
        public int SB_Set(int controllerAddress, int DigitalOutputs, out string errstring)
        {
            errstring = string.Empty;
            //Build the command request
            StringBuilder strRequest = new StringBuilder();
            // The 8-bit output pattern is sent as a decimal number, for example 255 gives
            // "1SB255".
            strRequest.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}",
                                controllerAddress.ToString(), CMD_SB, DigitalOutputs);
            string request = strRequest.ToString();

            int returnCode = m_COM.Write(request);
            errstring = checkReturnCode(request, returnCode);

            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <TB> Get Error-string Form a decimal error_code number 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="inErrorCode">[in] Error number to get</param>
        /// <param name="outErrorCode">[out] Error description of the input error code</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int TB(int controllerAddress, string inErrorCode, out string outErrorCode, out string errstring)
        {
            errstring = string.Empty;
            outErrorCode = string.Empty;

            // Addresses below 1 are refused before anything is sent to the port.
            if (controllerAddress < 1)
            {
                //Can not get the status for a non valid controller address
                errstring = m_resManager.GetString("Error_004");
                return FAILURE;
            }

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_TB);
            // The error number goes straight after the mnemonic with no separator, for example
            // "1TB" plus "12" sends "1TB12".
            string actualCommand = commandString + inErrorCode.Trim();
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(actualCommand, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            // The echo check uses the text without the error number, so a reply that echoes only
            // "1TB" is accepted.
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeStringFromResponse(commandString, responseString, out outErrorCode);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <TE> Get Error-string that corresponds to the last command error
        /// 
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="LastCommandError">[out] output command error string</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int TE(int controllerAddress, out string LastCommandError, out string errstring)
        {
            errstring = string.Empty;
            LastCommandError = string.Empty;
            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_TE);
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeStringFromResponse(commandString, responseString, out LastCommandError);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <TS> Get Controller status
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="errorCode">[out] Error code (4 bytes integer hexa string)</param>
        /// <param name="controllerState">[out] Controller state</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int TS(int controllerAddress, out string errorCode, out string controllerState, out string errstring)
        {
            errstring = string.Empty;
            errorCode = string.Empty;
            controllerState = string.Empty;

            //Build the command request
            string commandString = controllerAddress + CMD_TS;
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                // The exchange is traced only when the reply passed the echo check.
                m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr
                    , commandString, m_getResourceResponseStr, responseString));
                //Bad response format. Should have is at least 9 char = address + cmd_ts
                if (responseString.Length < 9)
                {
                    errstring = "Bad response format.";
                    m_logData.Error(m_logSource, string.Format("{0} {1} => {2}",
                        m_getResourceCmdStr, commandString, errstring));
                }
                else
                {
                    //Remove the address and command ID if they exist
                    int index = responseString.IndexOf(CMD_TS[CMD_TS.Length - 1]);
                    if (index >= 0)
                    {
                        responseString = responseString.Substring(index + 1, responseString.Length - index - 1);
                    }
                    // The first 4 characters are the hex error bitmask.
                    if (responseString.Length >= 4)
                    {
                        string errorString = responseString.Substring(0, 4);
                        errorCode = GetTSError(errorString);
                    }
                    // A state is read only when at least 2 characters follow the error field.
                    // Everything after the error field is mapped to its state text by GetTSState.
                    if (responseString.Length >= 6)
                        controllerState = GetTSState(responseString.Substring(4, responseString.Length - 4));
                }
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }
        /// <summary>
        /// Command <VE> Get controller firmware version
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Version">[out] Firmware version</param>    
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>  
        public int VE(int controllerAddress, out string Version, out string errstring)
        {
            errstring = string.Empty;
            Version = string.Empty;

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_VE);
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            errstring = checkReturnCodeAndResponse(commandString, returnCode, responseString);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                decodeStringFromResponse(commandString, responseString, out Version);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;
        }

        /// <summary>
        /// Command <ZT> Get all stages informations (identifier,offset,gain,startup value)
        /// </summary>
        /// <param name="controllerAddress">[in] Controller's address</param>
        /// <param name="Parameters">[out] list of all parameters</param>
        /// <param name="errstring">[out] error description of the error, if there is no error&nbsp; ""</param> 
        /// <returns>-1 if an error occured, otherwise 0.</returns>       
        public int ZT(int controllerAddress, out List<string> Parameters, out string errstring)
        {
            errstring = string.Empty;
            Parameters = new List<string>();

            //Build the command request
            string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_ZT);
            string responseString = string.Empty;
            StringBuilder response = new StringBuilder();

            int returnCode = m_COM.Query(commandString, ref response);
            responseString = response.ToString();
            responseString = responseString.Trim();
            // ZT checks only the port return code, not the echo, because its reply is a list of
            // settings rather than "address+mnemonic+value".
            errstring = checkReturnCode(commandString, returnCode);

            if (returnCode == SUCCESS && string.IsNullOrEmpty(errstring))
            {
                if (responseString.Length > 0)
                {
                    try
                    {
                        // The reply is split on single spaces, so runs of spaces give empty
                        // entries in the list.
                        Parameters.AddRange(responseString.Split(' ').Select(p => p.Trim()));
                    }
                    catch (Exception)
                    {
                        errstring = responseString;
                    }
                }
                else
                    LogResponseError("Error_005", out errstring, commandString, responseString);
            }
            if (!string.IsNullOrEmpty(errstring))
                return FAILURE;
            return SUCCESS;

        }

        #endregion
        #region Internal functions


        /// <summary>
        /// Decides whether a raw command gets a bare write with no read. Any command holding RS,
        /// including RS##, is write-only. Any other command without "?" is write-only unless it is
        /// a query-only command.
        /// </summary>
        private bool IsOnlyWriteCommand(string command)
        {
            command = command.ToUpper().Trim();
            // "RS##" also contains "RS", so this single check covers the RS485 test as well.
            if (command.Contains(CMD_RS))
                return true;
            if (command.Contains(CMD_RS485))
                return true;
            // Commands without a question mark are treated as set commands, apart from the
            // query-only list below. For example "1SB5" is written, but "1TS" is queried.
            if (!command.Contains(QMark))
            {
                if (IsOnlyQueryCommand(command)) //Should never occured
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists the mnemonics that are always queried even though they carry no "?". The match is
        /// by substring, so "1RA" and "1RA?" both count.
        /// </summary>
        private bool IsOnlyQueryCommand(string command)
        {
            command = command.ToUpper().Trim();
            if (command.Contains(CMD_RA))
                return true;
            if (command.Contains(CMD_RB))
                return true;
            if (command.Contains(CMD_RC))
                return true;
            if (command.Contains(CMD_TB))
                return true;
            if (command.Contains(CMD_TE))
                return true;
            if (command.Contains(CMD_TS))
                return true;
            if (command.Contains(CMD_VE))
                return true;
            if (command.Contains(CMD_ZT))
                return true;
            return false;
        }

        /// <summary>
        /// Whitelist of the mnemonics this driver sends. The order does not matter, since any
        /// single match returns true.
        /// </summary>
        private bool IsConexIODCommand(string command)
        {
            command = command.ToUpper().Trim();
            if (command.Contains(CMD_CA))
                return true;
            if (command.Contains(CMD_CB))
                return true;
            if (command.Contains(CMD_CI))
                return true;
            if (command.Contains(CMD_CO))
                return true;
            if (command.Contains(CMD_GA))
                return true;
            if (command.Contains(CMD_GB))
                return true;
            if (command.Contains(CMD_ID))
                return true;
            if (command.Contains(CMD_IX))
                return true;
            if (command.Contains(CMD_IY))
                return true;
            if (command.Contains(CMD_LF))
                return true;
            if (command.Contains(CMD_OA))
                return true;
            if (command.Contains(CMD_OB))
                return true;
            if (command.Contains(CMD_PX))
                return true;
            if (command.Contains(CMD_PY))
                return true;
            if (command.Contains(CMD_PW))
                return true;
            if (command.Contains(CMD_RA))
                return true;
            if (command.Contains(CMD_RB))
                return true;
            if (command.Contains(CMD_RC))
                return true;
            // RS alone counts only in text shorter than 5 characters, so an address of one or two
            // digits fits. For example "12RS" passes but "1RS##" does not pass here. RS## is
            // handled by the next check.
            if (command.Contains(CMD_RS) && command.Length < 5)
                return true; // RSxx and not RS## for RS485
            if (command.Contains(CMD_RS485))
                return true;
            if (command.Contains(CMD_SA))
                return true;
            if (command.Contains(CMD_SB))
                return true;
            if (command.Contains(CMD_TB))
                return true;
            if (command.Contains(CMD_TE))
                return true;
            if (command.Contains(CMD_TS))
                return true;
            if (command.Contains(CMD_VE))
                return true;
            if (command.Contains(CMD_ZT))
                return true;
            return false;
        }

        /// <summary>
        /// Maps a two-character hex state code to its resource text. Codes not listed give an empty
        /// string.
        /// </summary>
        private string GetTSState(string state)
        {
            if (state == "0A")
                return m_resManager.GetString("ControllerState0A");
            if (state == "0B")
                return m_resManager.GetString("ControllerState0B");
            if (state == "0C")
                return m_resManager.GetString("ControllerState0C");
            if (state == "0D")
                return m_resManager.GetString("ControllerState0D");
            if (state == "0E")
                return m_resManager.GetString("ControllerState0E");
            if (state == "0F")
                return m_resManager.GetString("ControllerState0F");
            if (state == "10")
                return m_resManager.GetString("ControllerState10");
            if (state == "14")
                return m_resManager.GetString("ControllerState14");
            if (state == "1E")
                return m_resManager.GetString("ControllerState1E");
            if (state == "28")
                return m_resManager.GetString("ControllerState28");
            if (state == "32")
                return m_resManager.GetString("ControllerState32");
            if (state == "33")
                return m_resManager.GetString("ControllerState33");
            if (state == "34")
                return m_resManager.GetString("ControllerState34");
            if (state == "3C")
                return m_resManager.GetString("ControllerState3C");
            if (state == "3D")
                return m_resManager.GetString("ControllerState3D");
            return "";
        }

        /// <summary>
        /// Turns the 4-hex-digit error field of a TS reply into a list of resource texts, one per
        /// set bit, each followed by a comma, and the trailing comma is kept. For example "0101"
        /// sets D1 and B1 and gives "textD1,textB1,".
        /// </summary>
        private string GetTSError(string error)
        {
            string parameterInfo = "";
            // Convert.ToInt16 with base 16 accepts up to 4 hex digits. Text that is not hex makes
            // it throw FormatException. "8000" becomes -32768, but the AND below still sees bit
            // 0x8000, because the sign-extended int keeps the low 16 bits.
            Int16 errorParameter = Convert.ToInt16(error, 16);

            // No error bits gives an empty string, which callers read as no error.
            if (errorParameter == 0) return parameterInfo;


            if ((errorParameter & Error_D1) == Error_D1)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorD1") + ",";

            if ((errorParameter & Error_D2) == Error_D2)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorD2") + ",";

            if ((errorParameter & Error_D3) == Error_D3)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorD3") + ",";

            if ((errorParameter & Error_D4) == Error_D4)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorD4") + ",";

            if ((errorParameter & Error_C1) == Error_C1)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorC1") + ",";

            if ((errorParameter & Error_C2) == Error_C2)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorC2") + ",";

            if ((errorParameter & Error_C3) == Error_C3)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorC3") + ",";

            if ((errorParameter & Error_C4) == Error_C4)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorC4") + ",";

            if ((errorParameter & Error_B1) == Error_B1)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorB1") + ",";

            if ((errorParameter & Error_B2) == Error_B2)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorB2") + ",";

            if ((errorParameter & Error_B3) == Error_B3)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorB3") + ",";

            if ((errorParameter & Error_B4) == Error_B4)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorB4") + ",";

            if ((errorParameter & Error_A1) == Error_A1)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorA1") + ",";

            if ((errorParameter & Error_A2) == Error_A2)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorA2") + ",";

            if ((errorParameter & Error_A3) == Error_A3)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorA3") + ",";

            if ((errorParameter & Error_A4) == Error_A4)
                parameterInfo = parameterInfo + m_resManager.GetString("ControllerErrorA4") + ",";

            return parameterInfo;
        }
        /// <summary>
        /// check the returnCode value and returns a description
        /// </summary>
        /// <param name="command"></param>
        /// <param name="returnCode"></param>
        /// <returns></returns>
        private string checkReturnCode(string command, int returnCode)
        {
            string errstring = string.Empty;

            if (returnCode != SUCCESS)
            {
                errstring = string.Format("{0} command: Communication error {1}", command, returnCode);
                m_logData.Error(m_logSource, errstring);
            }
            return errstring;
        }
        /// <summary>
        /// Check the returnCode and the response string
        /// </summary>
        /// <param name="commandString"></param>
        /// <param name="returnCode"></param>
        /// <param name="responseString"></param>
        /// <returns></returns>
        private string checkReturnCodeAndResponse(string commandString, int returnCode, string responseString)
        {
            string errstring = string.Empty;
            if (returnCode == SUCCESS)
            {
                if (responseString.Length > 0)
                {
                    // For example the command "1CA" accepts the reply "1CA2.5". A reply from
                    // another address, such as "2CA2.5", gives Error_006.
                    if (!responseString.Contains(commandString))
                        LogResponseError("Error_006", out errstring, commandString, responseString);
                }
                else
                {
                    LogResponseError("Error_005", out errstring, commandString, responseString);
                }
            }
            else
            {
                // The generic message is kept only when the device sent nothing back.
                errstring = string.Format("{0} command: Communication error {1}", commandString, returnCode);
                if (responseString.Length > 0)
                {
                    m_logData.Error(m_logSource, responseString);
                    errstring = responseString;
                }
            }
            return errstring;
        }
        /// <summary>
        /// Extract the string value from the response
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        /// <param name="strValue"></param>
        private void decodeStringFromResponse(string command, string response, out string strValue)
        {
            strValue = string.Empty;
            try
            {
                if (response.Length > 0)
                {   // Remove the address and command ID
                    int index = response.IndexOf(command[command.Length - 1]);
                    if (index >= 0)
                    {
                        response = response.Substring(index + 1, response.Length - index - 1);
                    }
                    m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
                    strValue = response;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Extract the double value from the response
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        /// <param name="dblValue"></param>
        private void decodeDoubleFromResponse(string command, string response, out double dblValue)
        {
            dblValue = 0.0;
            try
            {
                if (response.Length > 0)
                {   // Remove the address and command ID
                    int index = response.IndexOf(command[command.Length - 1]);
                    if (index >= 0)
                    {
                        response = response.Substring(index + 1, response.Length - index - 1);
                    }
                    m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
                    // NumberStyles.Any also allows signs, spaces, thousands separators and
                    // exponents, such as "1.5E-3".
                    dblValue = double.Parse(response, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Extract the Integer value from the response
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        /// <param name="iValue"></param>
        private void decodeIntegerFromResponse(string command, string response, out int iValue)
        {
            iValue = int.MinValue;
            try
            {
                if (response.Length > 0)
                {   // Remove the address and command ID
                    int index = response.IndexOf(command[command.Length - 1]);
                    if (index >= 0)
                    {
                        response = response.Substring(index + 1, response.Length - index - 1);
                    }
                    m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
                    // With NumberStyles.Any, a reply such as "5.0" still parses to 5, but "5.5"
                    // does not fit an int and leaves int.MinValue.
                    iValue = int.Parse(response, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>convert the response in boolean states</summary>
        /// <param name="s">bit which code the controller's states</param>
        /// <returns>states list</returns>
        private int[,] ConvertStringToBitArray(string s)
        {
            int[,] binary_array = new int[s.Length, 8];
            for (int charcounter = 0; charcounter < s.Length; charcounter++)
            {
                int ch = s[charcounter];
                for (int bitcounter = 0; bitcounter < 8; bitcounter++)
                {
                    binary_array[charcounter, bitcounter] = ch % 2;
                    ch = ch / 2;
                }
            }
            return binary_array;
        }

        /// <summary>
        /// Log the response errors
        /// </summary>
        /// <param name="resourceErrorString"></param>
        /// <param name="errorDesc"></param>
        /// <param name="command"></param>
        /// <param name="response"></param>
        private void LogResponseError(string resourceErrorString, out string errorDesc, string command, string response)
        {
            errorDesc = m_resManager.GetString(resourceErrorString);
            m_logData.Error(m_logSource, string.Format("{0}: {1} {2} => {3} {4}", errorDesc, m_getResourceCmdStr, command, m_getResourceResponseStr, response));
        }
        #endregion
    }
}
