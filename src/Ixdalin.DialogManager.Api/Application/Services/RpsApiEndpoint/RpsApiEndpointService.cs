/*
 * Reads, stores and tests the RPS API endpoint settings over the message broker. GetAsync asks a
 * key-value service for the entry under a fixed key, runs the stored string through Crypt and
 * deserializes it as JSON. If anything is missing or fails, it falls back to a fresh default.
 * UpdateAsync serializes the settings, runs them through Crypt and publishes an update command for
 * the same key, so the read and write keys must stay equal. ValidateAsync sends the settings to a
 * validation service and turns its reply, a timeout or any other failure into a result with an
 * error code and message.
 */
using System;
using System.Threading.Tasks;
using Ixdalin.Ace.Core.Extensions;
using Ixdalin.DialogManager.Api.Models;
using Ixdalin.MessageBroker.Contracts.Commands.KeyValues;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.KeyValues;
using Ixdalin.MessageBroker.Contracts.RequestResponse.RpsApiConfiguration;
using MassTransit;
using Microsoft.Extensions.Logging;

namespace Ixdalin.DialogManager.Api.Application.Services.RpsApiEndpoint
{
    internal class RpsApiEndpointService : IRpsApiEndpointService
    {
        private const string DEFAULT_ENDPOINT = "https://localhost:9000";
        private const string DEFAULT_ADMIN = "admin";

        private readonly ILogger<RpsApiEndpointService> _logger;
        private readonly IRequestClient<IKeyValueRequest> _keyValueRequestClient;
        private readonly IRequestClient<IRpsApiEndpointValidationRequest> _testClient;
        private readonly IPublishEndpoint _publishEndpoint;

        public RpsApiEndpointService(ILogger<RpsApiEndpointService> logger,
            IRequestClient<IKeyValueRequest> requestClient,
            IRequestClient<IRpsApiEndpointValidationRequest> testClient,
            IPublishEndpoint publishEndpoint) 
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _keyValueRequestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _publishEndpoint = publishEndpoint ?? throw new ArgumentNullException(nameof(publishEndpoint));
            _testClient = testClient ?? throw new ArgumentNullException(nameof(testClient));
        }

        public async Task<Models.RpsApiEndpoint> GetAsync()
        {
            var request = new KeyValueRequest();
            // Only the response is checked below; a timeout or fault from this call happens
            // outside the try block and reaches the caller.
            Response<IKeyValueResponse> response = await _keyValueRequestClient.GetResponse<IKeyValueResponse>(request);

            if (response == null || response.Message?.Value == null)
            {
                return DefaultConfig;
            }

            // Errors from Crypt or from JSON parsing are logged and replaced by the default, so
            // malformed stored data does not surface to callers as an exception.
            try
            {
                var json = response.Message.Value.Crypt();
                return System.Text.Json.JsonSerializer.Deserialize<Models.RpsApiEndpoint>(json);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed process RPS-API endpoint data");
                return DefaultConfig;
            }
        }

        public Task UpdateAsync(Models.RpsApiEndpoint config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            var cmd = new UpdateKeyValueCmd
            {
                Value = System.Text.Json.JsonSerializer.Serialize(config).Crypt()
            };

            // The returned task finishes once the command is published, not once a consumer has
            // stored it, so an immediate GetAsync may still read the old value.
            return _publishEndpoint.Publish(cmd);
        }

        public async Task<RpsApiEndpointValidationResult> ValidateAsync(Models.RpsApiEndpoint config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            try
            {
                var request = new RpsApiEndpointValidationRequest(config);
                var response = await _testClient.GetResponse<IRpsApiEndpointValidationResponse>(request);
                var result = response?.Message;
                // A missing reply message is thrown here, so the general handler below reports it
                // as code 500 with the text "Internal error".
                if (result is null)
                {
                    throw new Exception("Internal error");
                }

                return new RpsApiEndpointValidationResult
                {
                    ErrorCode = result.ErrorCode,
                    ErrorMessage = result.ErrorMessage
                };
            }
            catch (RequestTimeoutException e)
            {
                // A validation reply not received within the client's timeout maps to 409, kept
                // apart from the 500 used for every other failure.
                _logger.LogError(e, "Request RPS API endpoint configuration test timed out");
                return new RpsApiEndpointValidationResult
                {
                    ErrorCode = 409,
                    ErrorMessage = e.Message
                };
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to request RPS API endpoint configuration test");
                return new RpsApiEndpointValidationResult
                {
                    ErrorCode = 500,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Built anew on every read, so a caller that changes the returned object cannot alter
        /// later defaults; only the user name goes through Crypt, and the password stays empty.
        /// </summary>
        private Models.RpsApiEndpoint DefaultConfig => new Models.RpsApiEndpoint
        {
            Address = DEFAULT_ENDPOINT,
            UserName = DEFAULT_ADMIN.Crypt(),
            Password = string.Empty
        };

        /// <summary>
        /// Carries only the fixed key with no context; the key must match UpdateKeyValueCmd.Key for
        /// reads to see stored updates.
        /// </summary>
        private sealed class KeyValueRequest : IKeyValueRequest
        {
            public string Key => "RPS-API-Endpoint";
            public KeyValueContext KeyValueContext => null;
        }

        private sealed class UpdateKeyValueCmd : IUpdateKeyValueCommand
        {
            public string Key => "RPS-API-Endpoint";
            public string Value { get; set; }
            public KeyValueContext KeyValueContext => null;
        }

        /// <summary>
        /// Copies the three endpoint fields into get-only properties, so reassigning the config's
        /// properties after construction does not change the message.
        /// </summary>
        private class RpsApiEndpointValidationRequest : IRpsApiEndpointValidationRequest
        {
            public RpsApiEndpointValidationRequest(Models.RpsApiEndpoint config)
            {
                if (config == null)
                {
                    throw new ArgumentNullException(nameof(config));
                }

                EndpointAddress = config.Address;
                UserName = config.UserName;
                Password = config.Password;
            }

            public string EndpointAddress { get; }
            public string UserName { get; }
            public string Password { get; }
        }
    }
}
