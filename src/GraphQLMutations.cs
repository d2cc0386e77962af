/*
 * Holds the text of every mutation the client sends, one string per operation. Each string
 * declares its variables and the fields read back from the response. Sale and credit are not
 * written out. They are derived when the type is initialized, by renaming the authorization and
 * capture texts, so any edit to those two base strings carries over. Every mutation also asks for
 * the message of each error type listed in its errors block.
 */
namespace Dalnonix.PaymentService.Client
{
    internal class GraphQLMutations
    {
        /// <summary>
        /// Creates an environment from a name alone. Direct API creation of payment methods is
        /// fixed to false in the text, so no variable can turn it on. On success the environment
        /// key and the two secrets are the only fields read back.
        /// </summary>
        public const string AddEnvironment = @"
mutation AddEnvironment(
  $name: String!
) {
  addEnvironment (
    input: { 
      name: $name
      allowDirectApiPaymentMethodCreation: false 
    }
  ) {
    environment {
      key
      signingSecret
      accessSecret
    }
    errors {
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
        /// <summary>
        /// Only the environment key, gateway token, amount and currency code are non-null, so the
        /// variables object may leave every other value unset. Amount is a GraphQL Int, a signed
        /// 32-bit value, so anything above 2,147,483,647 cannot be sent.
        /// </summary>
        public const string Authorization = @"
mutation Authorization(
  $environmentKey: String!
  $gatewayToken: String!
  $amount: Int!
  $currencyCode: String!
  $paymentMethodToken: String
  $orderId: String
  $retainOnSuccess: Boolean
  $billingAddress: CustomerAddressInput
  $shippingAddress: CustomerAddressInput
  $scaProviderKey: String
  $browserInfo: String
  $ip: String
  $email: String
  $callbackUrl: String
  $scaAuthenticationParameters: ScaAuthenticationParametersInput
  $gatewaySpecificFields: GatewaySpecificFieldsInput
  $googlePay: GooglePayInput
  $applePay: ApplePayInput
  $redirectUrl: String
  $paymentMethod: PaymentMethodInput
  $storedCredentialInitiator: StoredCredentialInitiator
  $storedCredentialReasonType: StoredCredentialReasonType
){
  authorize(
    environmentKey: $environmentKey
    gatewayToken: $gatewayToken
    input: {
      amount: $amount
      currencyCode: $currencyCode
      paymentMethodToken: $paymentMethodToken
      orderId: $orderId
      retainOnSuccess: $retainOnSuccess
      billingAddress: $billingAddress
      shippingAddress: $shippingAddress
      scaProviderKey: $scaProviderKey
      browserInfo: $browserInfo
      ip: $ip
      email: $email
      callbackUrl: $callbackUrl
      scaAuthenticationParameters: $scaAuthenticationParameters
      gatewaySpecificFields: $gatewaySpecificFields
      googlePay: $googlePay
      applePay: $applePay
      redirectUrl: $redirectUrl
      paymentMethod: $paymentMethod
      storedCredentialInitiator: $storedCredentialInitiator
      storedCredentialReasonType: $storedCredentialReasonType
    }
  ) {
    paymentTransaction {
      token
      gatewayTransactionId
      succeeded
      state
      message
      amount
      currencyCode
      response {
        success
        message
        avsCode
        avsMessage
        cvvCode
        cvvMessage
        pending
        resultUnknown
        cancelled
        fraudReview
        status
      }
      gatewaySpecificResponseFields {
        gatewaySpecifics {
          gatewayName
          fields {
            name
            value
          }
        }
      }
      scaAuthentication {
        succeeded
        state
        token
        flowPerformed
        message
        scaProviderKey
        transactionType
        gatewayTransactionKey
        paymentMethodKey
      }
      paymentMethod {
        token
        retained
        storageState
        test
        paymentMethodType
        issuerIdentificationNumber
        firstSixDigits
        lastFourDigits
      }
    }
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidGatewayTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
        /// <summary>
        /// Derived by text replacement. "mutation Authorization(" becomes "mutation Sale(" and
        /// "authorize(" becomes "purchase(", so the variables and selection stay identical. Each
        /// Replace is case-sensitive and hits every occurrence, so text later added to
        /// Authorization that contains either word is renamed here too. It is static readonly
        /// rather than const because Replace runs at type initialization.
        /// </summary>
        public static readonly string Sale = Authorization.Replace("Authorization", "Sale").Replace("authorize", "purchase");
        /// <summary>
        /// Acts on an earlier transaction found by its token, and both amount and currency code are
        /// required. Only the resulting transaction's token, gateway id, success flag and message
        /// are read back.
        /// </summary>
        public const string Capture = @"
mutation Capture(
  $environmentKey: String!
  $transactionToken: String!
  $amount: Int!
  $currencyCode: String!
){
  capture(
    environmentKey: $environmentKey
    transactionToken: $transactionToken
    input: {
      amount: $amount
      currencyCode: $currencyCode
    }
  ) {
    paymentTransaction {
      token
      gatewayTransactionId
      succeeded
      message
    }
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidTransactionTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
        /// <summary>
        /// Built the same way as Sale. "Capture" becomes "Credit" and "capture(" becomes "credit(",
        /// so credit takes the same required token, amount and currency.
        /// </summary>
        public static readonly string Credit = Capture.Replace("Capture", "Credit").Replace("capture", "credit");
        /// <summary>
        /// Unlike capture and credit, the environment key and transaction token go inside the input
        /// object rather than as top-level arguments, and no amount or currency is sent.
        /// </summary>
        public const string Void = @"
mutation Void(
  $environmentKey: String!
  $transactionToken: String!
){
  void(
    input: {
      environmentKey: $environmentKey
      transactionToken: $transactionToken
    }
  ) {
    paymentTransaction {
      token
      gatewayTransactionId
      succeeded
      message
    }
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidTransactionTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
        /// <summary>
        /// Uses the same input shape as void. Only the vault transaction's success flag and message
        /// come back, with no payment method details.
        /// </summary>
        public const string Retain = @"
mutation Retain(
  $environmentKey: String!
  $paymentMethodToken: String!
){
  retainPaymentMethod(
    input: {
      environmentKey: $environmentKey
      paymentMethodToken: $paymentMethodToken
    }
  ) {
    vaultTransaction {
      succeeded
      message
    }
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidPaymentMethodTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
        /// <summary>
        /// Gateway token, payment method token and currency code are required, while
        /// gateway-specific fields and billing address may be null. Unlike the other mutations, it
        /// also reads back the third-party token and the gateway type.
        /// </summary>
        public const string Store = @"
mutation Store(
  $environmentKey: String!
  $gatewayToken: String!
  $paymentMethodToken: String!
  $currencyCode: String!
  $gatewaySpecificFields: GatewaySpecificFieldsInput
  $billingAddress: CustomerAddressInput
){
  storePaymentMethod(
    environmentKey: $environmentKey
    gatewayToken: $gatewayToken
    input: {
      paymentMethodToken: $paymentMethodToken
      currencyCode: $currencyCode
      gatewaySpecificFields: $gatewaySpecificFields
      billingAddress: $billingAddress
    }
  ) {
     vaultTransaction {
      paymentMethod {
        thirdPartyToken
        token
        retained
        storageState
        test
        paymentMethodType
        issuerIdentificationNumber
        firstSixDigits
        lastFourDigits
      }
      succeeded
      message
      gatewayType
      gatewaySpecificResponseFields {
        gatewaySpecifics {
          gatewayName
          fields {
            name
            value
          }
        }
      }
    } 
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidGatewayTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}                                                                                         
";
        /// <summary>
        /// Currency code is optional here, unlike in authorization, and a sub-merchant key can be
        /// passed. The selection matches authorization's except that state, amount and currency are
        /// not read back.
        /// </summary>
        public const string Verify = @"
mutation Verify(
  $environmentKey: String!
  $gatewayToken: String!
  $paymentMethodToken: String!
  $retainOnSuccess: Boolean
  $currencyCode: String
  $ip: String
  $subMerchantKey: String
  $scaProviderKey: String
  $browserInfo: String
  $callbackUrl: String
  $scaAuthenticationParameters: ScaAuthenticationParametersInput
  $gatewaySpecificFields: GatewaySpecificFieldsInput
){
  verify(
    environmentKey: $environmentKey
    gatewayToken: $gatewayToken
    input: {
      paymentMethodToken: $paymentMethodToken
      retainOnSuccess: $retainOnSuccess
      currencyCode: $currencyCode
      ip: $ip
      subMerchantKey: $subMerchantKey
      scaProviderKey: $scaProviderKey
      browserInfo: $browserInfo
      callbackUrl: $callbackUrl
      scaAuthenticationParameters: $scaAuthenticationParameters
      gatewaySpecificFields: $gatewaySpecificFields
    }
  ) {
    paymentTransaction {
      token
      gatewayTransactionId
      succeeded
      message
      response {
        success
        message
        avsCode
        avsMessage
        cvvCode
        cvvMessage
        pending
        resultUnknown
        cancelled
        fraudReview
        status
      }
      gatewaySpecificResponseFields {
        gatewaySpecifics {
          gatewayName
          fields {
            name
            value
          }
        }
      }
      scaAuthentication {
        succeeded
        state
        token
        flowPerformed
        message
        scaProviderKey
        transactionType
        gatewayTransactionKey
        paymentMethodKey
      }
      paymentMethod {
        token
        retained
        storageState
        test
        paymentMethodType
        issuerIdentificationNumber
        firstSixDigits
        lastFourDigits
      }
    }
    errors {
      ... on InvalidEnvironmentKeyError {
        message
      }
      ... on InvalidGatewayTokenError {
        message
      }
      ... on SpreedlyError {
        message
      }
    }
  }
}
";
    }
}
