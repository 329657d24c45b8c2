namespace com.nordelor.jalvotix.cfg
{
    /// <summary>
    /// Contains the R2 <br/>
    /// Congo 20 verbs / actions <br/>
    /// Every R2 function is implemented as an action
    /// </summary>
    public static class CongoAction
    {
        #region  Congo 20 ACTIONS

        #region • Call management component (SERVICE CONTROL)

        /// <summary>
        /// Action codes go on the wire as written and must match what the server expects, so never
        /// rename a value.
        /// </summary>
        public const string CONGO20_ACTION_CALL_JOIN = "CCJ";
        public const string CONGO20_ACTION_CALL_MONITOR = "CCM";
        public const string CONGO20_ACTION_CALL_ADHOC = "CCA";
        public const string CONGO20_ACTION_CALL_MONITOR_ADHOC = "CCMA";

        /// <summary>
        /// The server may answer this action or stay silent, so callers must not wait on a reply.
        /// </summary>
        public const string CONGO20_ACTION_WHOAMI = "WHOAMI"; //Optional Reply
        public const string CONGO20_ACTION_PING = "CCP";  //Ping action

        public const string CONGO20_ACTION_CALL_DROP = "CCD";
        public const string CONGO20_ACTION_CALL_GETCURRENTSTATE = "CCGS"; //Got information of all call resource
        public const string CONGO20_ACTION_CALL_RESETPROJECTCODE = "CCPROJ"; //Reset Project Code

        //USED IN CONGO 26 Flash 2.0
        public const string CONGO26_ACTION_CALL_SESSION_TOKEN = "CCSVTOK"; //Used to change SESSION Token that are used for corporate unlocking. (Corporate call comply the customer security rule)

        #endregion

        #region • Call features component

        //Actions
        public const string CONGO20_ACTION_CALL_FTR_SET_MEDIAMIX_ACTIVE = "CFSMM";
        /// <summary>
        /// Set and unset codes come in pairs; a feature turned on with one code is turned off with
        /// its partner.
        /// </summary>
        public const string CONGO20_ACTION_CALL_FTR_UNSET_MEDIAMIX_ACTIVE = "CFUMM";
        public const string CONGO20_ACTION_CALL_FTR_SET_LOCK = "CFSLCK";
        public const string CONGO20_ACTION_CALL_FTR_UNSET_LOCK = "CFULCK";
        public const string CONGO20_ACTION_CALL_FTR_SET_LECTUREMODE = "CFSPM";
        public const string CONGO20_ACTION_CALL_FTR_UNSET_LECTUREMODE = "CFUPM";
        /// <summary>
        /// These two roll call codes start with DAF, not CF like the other feature codes.
        /// </summary>
        public const string CONGO20_ACTION_CALL_FTR_SET_ROLLCALL = "DAFSROLL";
        public const string CONGO20_ACTION_CALL_FTR_UNSET_ROLLCALL = "DAFUROLL";
        public const string CONGO20_ACTION_CALL_FTR_SET_RECORDING = "CFSREC";
        public const string CONGO20_ACTION_CALL_FTR_UNSET_RECORDING = "CFUREC";
        public const string CONGO20_ACTION_CALL_FTR_SET_TALKERINDICATOR = "CFSTI";
        public const string CONGO20_ACTION_CALL_FTR_UNSET_TALKERINDICATOR = "CFUTI";
        public const string CONGO25_ACTION_CALL_FTR_SET_NSS = "CFSNSS";
        public const string CONGO25_ACTION_CALL_FTR_UNSET_NSS = "CFUNSS";

        #region Partially Removed
        public const string CONGO20_ACTION_CALL_FTR_SET_DROPWITHLEADER = "CFSDWL";
        /// <summary>
        /// This unset code ends in WF while its set partner ends in WL; both are used as written.
        /// </summary>
        public const string CONGO20_ACTION_CALL_FTR_UNSET_DROPWITHLEADER = "CFUDWF";
        #endregion

        #endregion                

        #region • Call leg component (MEDIA CONTROL)

        //Actions
        public const string CONGO20_ACTION_CALL_LEG_ADD = "CLAL"; //EO Call LEG Equivalent
        public const string CONGO20_ACTION_CALL_LEG_REDIAL = "CLR";

        public const string CONGO20_ACTION_CALL_REQUEST_OPERATOR = "CLROA";
        public const string CONGO20_ACTION_CALL_ANNOUNCE_USER = "CLDAFAU"; //Announce User Join Conference using MME Play Member Name if not monitored
        public const string CONGO20_ACTION_CALL_ROLLCALL = "CLDAFRC"; //Call on Action Cdaf used Accordingly
        public const string CONGO20_ACTION_CALL_LEG_ADD_RECORDING = "CLAR";
        public const string CONGO20_ACTION_CALL_LEG_DROP_RECORDING = "CLDR";

        public const string CONGO20_ACTION_CALL_LEG_ADD_MONITORING = "CLAM";

        /// <summary>
        /// Codes for a single leg start with LS; the ones ending in A act on the whole call.
        /// </summary>
        public const string CONGO20_ACTION_CALL_LEG_DROP = "LSD"; //EO LEG DROP   
        public const string CONGO20_ACTION_CALL_LEG_RESUME = "LSR"; //Sent to Individual Leg 

        public const string CONGO20_ACTION_CALL_LEG_HOLD = "LSH";
        public const string CONGO20_ACTION_CALL_LEG_MUTE = "LSM";
        public const string CONGO20_ACTION_CALL_LEG_INCREASE_GAIN = "LSGU";
        public const string CONGO20_ACTION_CALL_LEG_DECREASE_GAIN = "LSGD";

        public const string CONGO25_ACTION_CALL_LEG_UPDATE_PROP_DISPLAYNAME = "CLUPNAM";

        /// DSS
        public const string CONGO25_ACTION_DSS_CREATE = "CFCDSS";
        /// <summary>
        /// DSS codes follow the CF pattern: C, D, S, U, P and R after CF stand for create, delete,
        /// start, stop, pause and resume, while join and leave put J or L after DSS.
        /// </summary>
        public const string CONGO25_ACTION_DSS_DELETE = "CFDDSS";
        public const string CONGO25_ACTION_DSS_START = "CFSDSS";
        public const string CONGO25_ACTION_DSS_STOP = "CFUDSS";
        public const string CONGO25_ACTION_DSS_PAUSE = "CFPDSS";
        public const string CONGO25_ACTION_DSS_RESUME = "CFRDSS";
        public const string CONGO25_ACTION_DSS_JOIN = "CFDSSJ";
        public const string CONGO25_ACTION_DSS_LEAVE = "CFDSSL";

        #region Partially removed
        public const string CONGO20_ACTION_CALL_LEG_TRANSFER = "CLT";

        //Actions for whole call-group management
        public const string CONGO20_ACTION_CALL_LEG_RESUMEALL = "LSRA"; //EO ONLY For Leader LEG 
        public const string CONGO20_ACTION_CALL_LEG_HOLDALL = "LSHA";  //EO ONLY For Leader LEG 
        public const string CONGO20_ACTION_CALL_LEG_MUTEALL = "LSMA";  //EO ONLY For Leader LEG 
        public const string CONGO20_ACTION_CALL_LEG_UNHOLD = "LSUH";
        public const string CONGO20_ACTION_CALL_LEG_UNMUTE = "LSUM";
        public const string CONGO20_ACTION_CALL_LEG_UNHOLDALL = "LSUHA";  //EO ONLY For Leader LEG 
        public const string CONGO20_ACTION_CALL_LEG_UNMUTEALL = "LSUMA";  //EO ONLY For Leader LEG
        #endregion

        #endregion

        #endregion
    }
}
